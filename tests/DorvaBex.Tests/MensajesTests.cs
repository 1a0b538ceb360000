/*
 * Checks the push-message history: the shared Entorno serves historico-push.json, and each test
 * opens the messages page from a fresh Telefono, then reads the printed rows, the detail's
 * ViewModelDetalleNotificacion and the web server's request log.
 */
using System.Linq;
using DorvaBex.Dispositivo;
using DorvaBex.ViewModels;
using DorvaBex.Views;
using Xunit;

namespace DorvaBex.Tests
{
    [Collection("App")]
    public class MensajesTests
    {
        const string Historico = @"[
  { ""titulo"": ""Aviso de heladas"", ""fecha"": ""12/12/2026 08:00"", ""cuerpo"": ""<p>Heladas esta noche. <b>Precaución</b>.</p>"", ""message_id"": ""0:1"" },
  { ""titulo"": ""Pleno municipal"", ""fecha"": ""10/12/2026 17:30"", ""cuerpo"": ""El jueves a las 19:00."", ""message_id"": ""0:2"" }
]";

        readonly Entorno entorno;

        public MensajesTests(Entorno entorno)
        {
            this.entorno = entorno;
            entorno.Escribe("historico-push.json", Historico);
        }

        [Fact]
        public void LaListaMuestraElHistoricoYUnToqueAbreElMensaje()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_mensajes.png");

            string lista = telefono.Pantalla();
            // Each row prints fecha followed by tagparaserborrado, and the rows keep the file's
            // order.
            Assert.Contains("12/12/2026 08:00 tagparaserborrado", lista);
            Assert.True(lista.IndexOf("Aviso de heladas") < lista.IndexOf("Pleno municipal"));

            telefono.Toca("fila:", 0);

            ViewModelDetalleNotificacion detalle = telefono.Modelo<ViewModelDetalleNotificacion>();
            // The detail's Fecha ends in a space, and Cuerpo keeps the HTML as served.
            Assert.Equal(("12/12/2026 08:00 ", "Aviso de heladas", "<p>Heladas esta noche. <b>Precaución</b>.</p>"), (detalle.Fecha, detalle.Titulo, detalle.Cuerpo));
        }

        [Fact]
        public void CadaVueltaRecargaLaListaSinDuplicarlaYUnHistoricoVacioLaVacia()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_mensajes.png");
            int peticiones = entorno.Web.Peticiones.Count;

            telefono.Toca("fila:", 1);
            telefono.Toca("volver.png");

            // Returning from a detail makes exactly one new request, and the reloaded list holds 2
            // rows, not 4.
            Assert.Equal(peticiones + 1, entorno.Web.Peticiones.Count);
            Assert.Equal(2, telefono.Modelo<ViewModelHistoricoNotificaciones>().ListaNotificacionesHistorico.Count);

            entorno.Escribe("historico-push.json", "[]");
            // The new file is read only on the next return, so row 1 of the old list is still
            // there to tap.
            telefono.Toca("fila:", 1);
            telefono.Toca("volver.png");

            Assert.IsType<HistoricoNotificacionesPage>(telefono.PaginaActual);
            Assert.Empty(telefono.Modelo<ViewModelHistoricoNotificaciones>().ListaNotificacionesHistorico);
        }
    }
}
