/*
 * Unit tests for two pure helpers, the email check and the news-title shortener. Neither test
 * touches the app or the shared environment.
 */
using System.Globalization;
using DorvaBex.Converters;
using DorvaBex.Servicios;
using Xunit;

namespace DorvaBex.Tests
{
    public class ReglasTests
    {
        [Fact]
        public void EsDireccionCorreoValidaSoloAceptaDireccionesCompletas()
        {
            Assert.True(UtilidadesRegex.EsDireccionCorreoValida("ana@correo.example"));
            // A domain without a dot is rejected.
            Assert.False(UtilidadesRegex.EsDireccionCorreoValida("ana@correo"));
            // A space in the local part is rejected.
            Assert.False(UtilidadesRegex.EsDireccionCorreoValida("ana correo@correo.example"));
            Assert.False(UtilidadesRegex.EsDireccionCorreoValida(""));
            // Empty and null input give false rather than an exception.
            Assert.False(UtilidadesRegex.EsDireccionCorreoValida(null));
        }

        [Fact]
        public void TituloNoticiaConverterCortaSoloLosTitulosLargosEnUnaPalabra()
        {
            TituloNoticiaConverter conversor = new TituloNoticiaConverter();
            string largo = "Abierto el plazo de inscripción en las escuelas deportivas municipales para la temporada";

            // A short title is returned unchanged.
            Assert.Equal("Corte de agua", conversor.Convert("Corte de agua", typeof(string), null, CultureInfo.InvariantCulture));
            // The long title is cut after the whole word "deportivas" and "..." is appended, so no
            // word is split.
            Assert.Equal("Abierto el plazo de inscripción en las escuelas deportivas...", conversor.Convert(largo, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }
}
