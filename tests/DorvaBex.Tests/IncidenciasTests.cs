/*
 * Checks the incident form end to end: each test opens it from a fresh Telefono, types into the
 * entries and the editor by their order on the screen, taps ENVIAR INCIDENCIA, and reads the
 * toasts, the form's ViewModelIncidencias and the messages the shared Entorno's mail server
 * receives, parsed with MimeKit. A photo is offered to the app by writing a file and naming it in
 * DORVABEX_FOTO, and setting DORVABEX_SIN_CAMARA makes the camera unavailable.
 */
using System;
using System.IO;
using System.Linq;
using DorvaBex.Dispositivo;
using DorvaBex.ViewModels;
using MimeKit;
using Xunit;

namespace DorvaBex.Tests
{
    [Collection("App")]
    public class IncidenciasTests
    {
        const string EnviadoBien = "Se ha enviado el mensaje correctamente. Gracias por su colaboración";

        readonly Entorno entorno;

        public IncidenciasTests(Entorno entorno)
        {
            this.entorno = entorno;
            // These variables are process-wide and some tests set them, so each test starts with
            // no photo and with a camera.
            Environment.SetEnvironmentVariable("DORVABEX_FOTO", null);
            Environment.SetEnvironmentVariable("DORVABEX_SIN_CAMARA", null);
        }

        static Telefono AbreFormulario()
        {
            Telefono telefono = new Telefono();
            telefono.Toca("btn_incidencias.png");
            return telefono;
        }

        static void Rellena(Telefono telefono, string nombre, string correo, string mensaje)
        {
            // Fields are found by their printed order: the first entry is the name and the second
            // the e-mail, and the message goes in the first editor.
            telefono.Teclea("entrada:", 0, nombre);
            telefono.Teclea("entrada:", 1, correo);
            telefono.Teclea("editor:", 0, mensaje);
        }

        static void EligeFoto(byte[] bytes)
        {
            // A new temporary folder each time, so one test's photo never overwrites another's.
            string foto = Path.Combine(Directory.CreateTempSubdirectory().FullName, "foto.png");
            File.WriteAllBytes(foto, bytes);
            Environment.SetEnvironmentVariable("DORVABEX_FOTO", foto);
        }

        static byte[] Contenido(MimePart adjunto)
        {
            MemoryStream contenido = new MemoryStream();
            // DecodeTo undoes the attachment's transfer encoding, so the result can be compared
            // byte for byte with what was written.
            adjunto.Content.DecodeTo(contenido);
            return contenido.ToArray();
        }

        MimeMessage Envia(Telefono telefono)
        {
            // Counting first checks that this tap adds exactly one message, not merely that one
            // exists.
            int recibidos = entorno.Correo.Recibidos.Count;
            telefono.Toca("ENVIAR INCIDENCIA");
            Assert.Equal(EnviadoBien, telefono.Toasts.Last());
            Assert.Equal(recibidos + 1, entorno.Correo.Recibidos.Count);
            return entorno.Correo.Recibidos.Last();
        }

        [Fact]
        public void UnaIncidenciaValidaLlegaPorCorreoYVaciaElFormulario()
        {
            Telefono telefono = AbreFormulario();
            Rellena(telefono, "Ana <b>&", "ana@correo.example", "Farola rota en la calle Mayor");

            MimeMessage correo = Envia(telefono);

            Assert.Equal("incidencias@ayuntamiento.example", correo.To.Mailboxes.Single().Address);
            Assert.Equal("envios@ayuntamiento.example", correo.From.Mailboxes.Single().Address);
            Assert.Equal("Mensaje con incidencia desde app", correo.Subject);
            // The name is HTML-escaped in the body: <, > and & arrive as entities.
            Assert.Contains("Ana &lt;b&gt;&amp;", correo.HtmlBody);
            Assert.Contains("ana@correo.example", correo.HtmlBody);
            Assert.Contains("Farola rota en la calle Mayor", correo.HtmlBody);
            Assert.Empty(correo.Attachments);
            ViewModelIncidencias formulario = telefono.Modelo<ViewModelIncidencias>();
            // A successful send leaves all three fields empty.
            Assert.Equal(("", "", ""), (formulario.NombreUsuario, formulario.CorreoUsuario, formulario.MensajeIncidencia));
        }

        [Fact]
        public void CadaCampoMalIndicadoLoDiceYNoEnvia()
        {
            // Each case has exactly one bad field: an address with no dot after the @, an empty
            // address, a two-letter name, and a five-letter message. Ana and Farola rota pass.
            var casos = new[]
            {
                ("Ana", "ana@correo", "Farola rota", "Debe indicar una dirección de correo válida"),
                ("Ana", "", "Farola rota", "Debe indicar una dirección de correo válida"),
                ("Al", "ana@correo.example", "Farola rota", "Debe indicar un nombre correcto"),
                ("Ana", "ana@correo.example", "Farol", "Debe indicar un asunto para la incidencia")
            };
            Telefono telefono = AbreFormulario();
            int recibidos = entorno.Correo.Recibidos.Count;

            foreach ((string nombre, string correo, string mensaje, string aviso) in casos)
            {
                Rellena(telefono, nombre, correo, mensaje);
                telefono.Toca("ENVIAR INCIDENCIA");

                Assert.Equal(aviso, telefono.Toasts.Last());
                ViewModelIncidencias formulario = telefono.Modelo<ViewModelIncidencias>();
                // A rejected form keeps what was typed.
                Assert.Equal((nombre, correo, mensaje), (formulario.NombreUsuario, formulario.CorreoUsuario, formulario.MensajeIncidencia));
            }
            Assert.Equal(recibidos, entorno.Correo.Recibidos.Count);
        }

        [Fact]
        public void LaFotoDeGaleriaOCamaraSeAdjuntaSoloEnSuIncidencia()
        {
            byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3, 4 };
            EligeFoto(bytes);
            Telefono telefono = AbreFormulario();

            // Gallery and camera both hand back the file named in DORVABEX_FOTO.
            foreach (string icono in new[] { "gallery_icon.png", "camera_icon.png" })
            {
                Rellena(telefono, "Ana", "ana@correo.example", "Farola rota en la calle Mayor");
                telefono.Toca(icono);
                Assert.Contains("imagen: " + telefono.Modelo<ViewModelIncidencias>().ImageSource, telefono.Pantalla());

                MimePart adjunto = (MimePart)Envia(telefono).Attachments.Single();

                Assert.Equal("image/png", adjunto.ContentType.MimeType);
                Assert.Equal(bytes, Contenido(adjunto));
            }

            // This third send picks no photo, and the empty attachment list shows the earlier
            // photo was dropped after its own send.
            Rellena(telefono, "Ana", "ana@correo.example", "Bache en la plaza");
            Assert.Empty(Envia(telefono).Attachments);
        }

        [Fact]
        public void SinCamaraLoDiceYUnaEleccionCanceladaNoCambiaNada()
        {
            Environment.SetEnvironmentVariable("DORVABEX_SIN_CAMARA", "1");
            Telefono telefono = AbreFormulario();

            telefono.Toca("camera_icon.png");
            Assert.Equal("No hay camara disponible", telefono.Toasts.Single());

            // The constructor has unset DORVABEX_FOTO, so the gallery pick ends with nothing
            // chosen, as if cancelled: no new toast appears and no image is set.
            Environment.SetEnvironmentVariable("DORVABEX_SIN_CAMARA", null);
            telefono.Toca("gallery_icon.png");
            Assert.Single(telefono.Toasts);
            Assert.Null(telefono.Modelo<ViewModelIncidencias>().ImageSource);
        }

        [Fact]
        public void UnEnvioRechazadoAvisaConservaElFormularioYElReintentoLlevaLaFoto()
        {
            byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 5, 6, 7, 8 };
            EligeFoto(bytes);
            Telefono telefono = AbreFormulario();
            Rellena(telefono, "Ana", "ana@correo.example", "Farola rota en la calle Mayor");
            telefono.Toca("gallery_icon.png");

            // Rechaza makes the shared mail server refuse messages; resetting it in finally keeps
            // the refusal from reaching later tests even if the tap throws.
            entorno.Correo.Rechaza = true;
            try
            {
                telefono.Toca("ENVIAR INCIDENCIA");
            }
            finally
            {
                entorno.Correo.Rechaza = false;
            }

            Assert.Equal("Se ha producido un error en el envío de correo. Por favor, inténtelo pasados unos minutos", telefono.Toasts.Last());
            ViewModelIncidencias formulario = telefono.Modelo<ViewModelIncidencias>();
            Assert.Equal(("Ana", "ana@correo.example", "Farola rota en la calle Mayor"), (formulario.NombreUsuario, formulario.CorreoUsuario, formulario.MensajeIncidencia));

            // The retry goes through Envia, succeeds, and still carries the photo picked before
            // the failure.
            Assert.Equal(bytes, Contenido((MimePart)Envia(telefono).Attachments.Single()));
        }
    }
}
