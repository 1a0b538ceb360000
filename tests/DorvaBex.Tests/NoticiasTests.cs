/*
 * Tests the news section against a local RSS file served through the shared test environment. The
 * list must show the feed in order with long titles shortened, and a tapped row must open a detail
 * view model filled from that item. Items with a single paragraph or no paragraph must still load.
 * Returning from a detail must reuse the loaded list without a new request. Image heights must
 * follow the device idiom and display orientation.
 */
using System;
using System.Linq;
using DorvaBex.Dispositivo;
using DorvaBex.ViewModels;
using DorvaBex.Views;
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DorvaBex.Tests
{
    [Collection("App")]
    public class NoticiasTests
    {
        /// <summary>
        /// Two items: the first has a long title, an author and an image in its first paragraph.
        /// The second has a short title and no author.
        /// </summary>
        const string Feed = @"<?xml version=""1.0"" encoding=""utf-8""?>
<rss version=""2.0"" xmlns:dc=""http://purl.org/dc/elements/1.1/""><channel>
<item><title>Abierto el plazo de inscripción en las escuelas deportivas municipales para la temporada</title>
<description><![CDATA[<p><img src=""http://localhost:5081/deportes.jpg"" /></p><p>Hasta el día 20.</p>]]></description>
<dc:creator>Concejalía de Deportes</dc:creator><pubDate>Fri, 11 Dec 2026 09:30:00 +0100</pubDate></item>
<item><title>Corte de agua</title>
<description><![CDATA[<p><img src=""http://localhost:5081/agua.jpg"" /></p><p>El lunes.</p>]]></description>
<pubDate>Wed, 09 Dec 2026 12:00:00 +0100</pubDate></item>
</channel></rss>";

        readonly Entorno entorno;

        public NoticiasTests(Entorno entorno)
        {
            this.entorno = entorno;
            entorno.Escribe("noticias.xml", Feed);
        }

        [Fact]
        public void LaListaMuestraElFeedYUnToqueAbreElDetalle()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_inicio.png");

            string lista = telefono.Pantalla();
            // The expected text is the long title as shortened by TituloNoticiaConverter, cut
            // after "deportivas".
            int primera = lista.IndexOf("Abierto el plazo de inscripción en las escuelas deportivas...");
            // The title must not sit at index 0, which also rejects -1 (not found). It must come
            // before the second item, so feed order is kept.
            Assert.True(primera > 0 && primera < lista.IndexOf("Corte de agua"));
            // The +01:00 publish time is compared as a local DateTime, so the test holds in any
            // machine time zone.
            Assert.Equal(new DateTimeOffset(2026, 12, 11, 9, 30, 0, TimeSpan.FromHours(1)).LocalDateTime, telefono.Modelo<ViewModelRss>().ListaRss[0].PublishDate);

            // "fila:" with index 0 taps the first row of the list.
            telefono.Toca("fila:", 0);

            ViewModelDetalleRss detalle = telefono.Modelo<ViewModelDetalleRss>();
            Assert.IsType<DetalleRssPage>(telefono.PaginaActual);
            Assert.Equal("Abierto el plazo de inscripción en las escuelas deportivas municipales para la temporada", detalle.Titulo);
            Assert.Equal("http://localhost:5081/deportes.jpg", detalle.ImagenUrl);
            Assert.Equal("Concejalía de Deportes", detalle.Autor);
            Assert.Equal("<p>Hasta el día 20.</p", detalle.Resumen);
        }

        [Fact]
        public void UnaNoticiaDeUnSoloParrafoOSinParrafoNoImpideLaCarga()
        {
            // The file is rewritten before the Telefono is created, so the list loads this feed
            // instead of the constructor's.
            entorno.Escribe("noticias.xml", @"<?xml version=""1.0""?><rss version=""2.0""><channel>
<item><title>Poda</title><description><![CDATA[<p>Poda en el parque.</p>]]></description></item>
<item><title>Biblioteca</title><description>Abre el lunes.</description></item>
</channel></rss>");
            Telefono telefono = new Telefono();
            telefono.Toca("btn_inicio.png");

            ViewModelRss lista = telefono.Modelo<ViewModelRss>();
            // A description with a single paragraph gives an empty summary. Plain text with no
            // paragraph is kept as it is.
            Assert.Equal(new[] { "", "Abre el lunes." }, lista.ListaRss.Select(noticia => noticia.Summary));
            // The loading flag must be cleared, showing the load completed for both items.
            Assert.False(lista.EstaCargando);
        }

        [Fact]
        public void VolverAlaListaNoLaCargaOtraVez()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_inicio.png");
            // The request count is taken after the first load, so only a reload on return would
            // change it.
            int peticiones = entorno.Web.Peticiones.Count;

            telefono.Toca("fila:", 1);
            telefono.Toca("volver.png");

            Assert.IsType<RssPage>(telefono.PaginaActual);
            Assert.Equal(2, telefono.Modelo<ViewModelRss>().ListaRss.Count);
            Assert.Equal(peticiones, entorno.Web.Peticiones.Count);
        }

        [Fact]
        public void RecalculaTamanoImagenSigueAlTipoYLaOrientacionDelDispositivo()
        {
            DisplayInfo vertical = new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait);
            DisplayInfo horizontal = new DisplayInfo(1920, 1080, 3, DisplayOrientation.Landscape);
            // Each case is (idiom, display, expected cell height, expected image height). The
            // image is 20 less than its cell in every case, for example 570 and 550 on a landscape
            // tablet.
            var casos = new[]
            {
                (TargetIdiom.Tablet, horizontal, 570, 550),
                (TargetIdiom.Phone, vertical, 200, 180),
                (TargetIdiom.Phone, horizontal, 150, 130)
            };

            foreach ((TargetIdiom tipo, DisplayInfo pantalla, int altoCelda, int altoImagen) in casos)
            {
                // Idiom and display are process-wide static state, so they are set before each
                // view model is built.
                Device.SetIdiom(tipo);
                DeviceDisplay.MainDisplayInfo = pantalla;

                // A schema with only a title is enough to build the view model and read its
                // heights.
                ViewModelDetalleRss detalle = new ViewModelDetalleRss(new RssSchema { Title = "Corte de agua" });

                Assert.Equal((altoCelda, altoImagen), (detalle.AltoCeldaImagen, detalle.AltoImagen));
            }
        }
    }
}
