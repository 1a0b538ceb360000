/*
 * Checks the app's menu navigation by driving a simulated phone built from the shared test
 * environment. Each main-menu button must open its own page type, and "volver.png" must return to
 * MainPage. The municipality detail page's social icons must open the council's external
 * addresses, and its screen text must show the postal address.
 */
using System;
using System.Linq;
using DorvaBex.Dispositivo;
using DorvaBex.Views;
using Xunit;

namespace DorvaBex.Tests
{
    /// <summary>
    /// xUnit never runs tests in the same collection in parallel, so these tests do not race with
    /// others that rewrite the shared Entorno.
    /// </summary>
    [Collection("App")]
    public class NavegacionTests
    {
        readonly Entorno entorno;

        public NavegacionTests(Entorno entorno)
        {
            this.entorno = entorno;
            // xUnit runs the constructor before every test, so each page reached from the menu
            // starts from an empty feed, an empty push history and no events, whatever an earlier
            // test wrote.
            entorno.Escribe("noticias.xml", "<rss version=\"2.0\"><channel></channel></rss>");
            entorno.Escribe("historico-push.json", "[]");
            entorno.Escribe("eventos.json", "[]");
        }

        [Fact]
        public void CadaBotonDelMenuAbreSuPaginaYVolverRegresaAlMenu()
        {
            Telefono telefono = new Telefono();
            Assert.IsType<MainPage>(telefono.PaginaActual);

            // Pairs each menu image with the page type it must open.
            var destinos = new[]
            {
                ("btn_inicio.png", typeof(RssPage)),
                ("btn_incidencias.png", typeof(IncidenciaPage)),
                ("btn_eventos.png", typeof(CalendarioPage)),
                ("btn_mensajes.png", typeof(HistoricoNotificacionesPage)),
                ("btn_zalvalin.png", typeof(DetalleZalvalinPage))
            };
            foreach ((string boton, Type pagina) in destinos)
            {
                telefono.Toca(boton);
                Assert.IsType(pagina, telefono.PaginaActual);

                // Going back after every button means the next button is always tapped from
                // MainPage and not from the page just opened.
                telefono.Toca("volver.png");
                Assert.IsType<MainPage>(telefono.PaginaActual);
            }
        }

        [Fact]
        public void LosIconosSocialesAbrenLasPaginasDelConcejo()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_zalvalin.png");

            telefono.Toca("fb_icon.png");
            telefono.Toca("ig_icon.png");

            // Assert.Equal compares the sequences in order, so the addresses must be opened in the
            // order the icons were tapped.
            Assert.Equal(new[] { "https://www.facebook.example/concejovillamonte", "https://www.instagram.example/concejovillamonte" }, telefono.DireccionesAbiertas.Select(u => u.ToString()));
            Assert.Contains("Dirección: Plaza Mayor, 1, 00000, Villamonte", telefono.Pantalla());
        }
    }
}
