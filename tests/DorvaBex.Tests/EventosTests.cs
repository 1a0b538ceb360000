using System;
using System.Linq;
using DorvaBex.Dispositivo;
using DorvaBex.ViewModels;
using Xunit;

namespace DorvaBex.Tests
{
    [Collection("App")]
    public class EventosTests
    {
        const string Eventos = @"[
  { ""summary"": ""Antiguo"", ""start"": { ""dateTime"": ""hoy-20T10:00:00"" } },
  { ""summary"": ""Concierto"", ""description"": ""<b>20:00</b>"", ""start"": { ""dateTime"": ""hoy-10T20:00:00"" } },
  { ""summary"": ""Cabalgata"", ""description"": ""<p>Desde la plaza.</p>"", ""start"": { ""dateTime"": ""hoy+5T18:00:00"" } },
  { ""summary"": ""Fiesta del patrón"", ""description"": ""Festivo."", ""start"": { ""date"": ""hoy+20"" } },
  { ""summary"": ""Lejano"", ""start"": { ""dateTime"": ""hoy+40T10:00:00"" } }
]";

        readonly Entorno entorno;

        public EventosTests(Entorno entorno)
        {
            this.entorno = entorno;
            entorno.Escribe("eventos.json", Eventos);
            // The chosen window is static app state that outlives each Telefono, so it is put back
            // to Anteriores before every test.
            App.EstaProximoSeleccionado = false;
        }

        static string[] Titulos(Telefono telefono)
        {
            return telefono.Modelo<ViewModelCalendario>().ListaEventos.Select(e => e.Summary).ToArray();
        }

        [Fact]
        public void AnterioresYProximosPidenSuVentanaYMuestranSusEventos()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_eventos.png");

            // Anteriores is selected first: of the events at -20 and -10 days, only Concierto
            // falls within the 15 days before today.
            Assert.Equal(new[] { "Concierto" }, Titulos(telefono));
            Assert.True(telefono.Modelo<ViewModelCalendario>().TieneDatos);
            // The selected window's button gets the light background and the other gets the dark
            // one, as the checks after tapping Próximos show.
            Assert.Contains("Anteriores (fondo #FFE6E6E6)", telefono.Pantalla());
            string peticion = entorno.Web.Peticiones.Last();
            Assert.Contains("timeMin=" + DateTime.Today.AddDays(-15).ToString("yyyy-MM-dd"), peticion);
            Assert.Contains("timeMax=" + DateTime.Today.ToString("yyyy-MM-dd"), peticion);

            telefono.Toca("Próximos");

            // Próximos keeps the events at +5 and +20 days and leaves out Lejano at +40, past the
            // 30-day limit.
            Assert.Equal(new[] { "Cabalgata", "Fiesta del patrón" }, Titulos(telefono));
            Assert.Contains("Próximos (fondo #FFE6E6E6)", telefono.Pantalla());
            Assert.Contains("Anteriores (fondo #FF742431)", telefono.Pantalla());
            Assert.Contains("timeMax=" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), entorno.Web.Peticiones.Last());

            telefono.Toca("Anteriores");

            Assert.Equal(new[] { "Concierto" }, Titulos(telefono));
        }

        [Fact]
        public void AlVolverALaPaginaSigueLaVentanaElegidaConSuEstilo()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_eventos.png");
            telefono.Toca("Próximos");
            telefono.Toca("volver.png");

            // Entering the page again must keep Próximos, both in the list and in which button is
            // highlighted.
            telefono.Toca("btn_eventos.png");

            Assert.Equal(new[] { "Cabalgata", "Fiesta del patrón" }, Titulos(telefono));
            Assert.Contains("Próximos (fondo #FFE6E6E6)", telefono.Pantalla());
        }

        [Fact]
        public void UnaVentanaSinEventosLoDiceYOcultaLaLista()
        {
            entorno.Escribe("eventos.json", @"[{ ""summary"": ""Lejano"", ""start"": { ""dateTime"": ""hoy+40T10:00:00"" } }]");
            Telefono telefono = new Telefono();

            telefono.Toca("btn_eventos.png");

            Assert.False(telefono.Modelo<ViewModelCalendario>().TieneDatos);
            Assert.Contains("No hay eventos disponibles", telefono.Pantalla());
            // With no events the list is hidden, and Pantalla skips invisible elements, so no row
            // is printed.
            Assert.DoesNotContain("fila:", telefono.Pantalla());
        }

        [Fact]
        public void ElDetalleMuestraDiaTituloYDescripcionDelEvento()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_eventos.png");
            telefono.Toca("Próximos");

            // Rows print as fila: in list order, so row 0 is Cabalgata; Resumen keeps the
            // description's HTML as written.
            telefono.Toca("fila:", 0);
            ViewModelDetalleCalendario detalle = telefono.Modelo<ViewModelDetalleCalendario>();
            Assert.Equal(("Cabalgata", "<p>Desde la plaza.</p>", DateTime.Today.AddDays(5).AddHours(18)), (detalle.Titulo, detalle.Resumen, detalle.FechaEvento));

            telefono.Toca("volver.png");
            telefono.Toca("fila:", 1);
            // Fiesta del patrón gives only a date, so its time is midnight of today plus 20 days.
            Assert.Equal(DateTime.Today.AddDays(20), telefono.Modelo<ViewModelDetalleCalendario>().FechaEvento);
        }
    }
}
