// Stand-in servers for what the app talks to, on loopback only: the council's web (news feed
// and push history), the Google Calendar events list and the council's SMTP server with
// STARTTLS. The web answers from the data files in DORVABEX_DATOS (default: datos/ beside this
// program), read on each request; the mail received is kept in DORVABEX_CORREOS. The SMTP certificate is the one
// stubs/certificado.sh makes and adds to this machine's trusted certificates.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace DorvaBex.Servidores
{
    public static class Programa
    {
        public static async Task Main()
        {
            string datos = Environment.GetEnvironmentVariable("DORVABEX_DATOS") ?? Path.Combine(AppContext.BaseDirectory, "datos");
            string correos = Environment.GetEnvironmentVariable("DORVABEX_CORREOS") ?? Path.Combine(Path.GetTempPath(), "dorvabex-correos");
            using (new ServidorWeb(int.Parse(Environment.GetEnvironmentVariable("DORVABEX_PUERTO_WEB") ?? "5080"), datos))
            using (new ServidorCorreo(correos, Environment.GetEnvironmentVariable("DORVABEX_CERTIFICADO")))
            {
                Console.WriteLine("Servidores listos; el correo recibido se guarda en " + correos);
                await Task.Delay(Timeout.Infinite);
            }
        }
    }

    /// <summary>
    /// The council's web and the Google Calendar API, as plain HTTP on localhost.
    /// </summary>
    public class ServidorWeb : IDisposable
    {
        readonly HttpListener escucha = new HttpListener();
        readonly string datos;

        public ServidorWeb(int puerto, string datos)
        {
            this.datos = datos;
            escucha.Prefixes.Add("http://localhost:" + puerto + "/");
            escucha.Start();
            Task.Run(Atiende);
        }

        public List<string> Peticiones { get; } = new List<string>();

        public void Dispose()
        {
            escucha.Close();
        }

        async Task Atiende()
        {
            while (escucha.IsListening)
            {
                HttpListenerContext peticion;
                try
                {
                    peticion = await escucha.GetContextAsync();
                }
                catch (Exception) when (!escucha.IsListening)
                {
                    return;
                }
                Console.WriteLine("web: GET " + peticion.Request.Url.PathAndQuery);
                lock (Peticiones)
                {
                    Peticiones.Add(peticion.Request.Url.PathAndQuery);
                }
                using (HttpListenerResponse respuesta = peticion.Response)
                {
                    string ruta = peticion.Request.Url.AbsolutePath;
                    string cuerpo = ruta == "/es/noticias" ? Lee("noticias.xml")
                        : ruta == "/app/historico-push" ? Lee("historico-push.json")
                        : Regex.IsMatch(ruta, "^/calendar/v3/calendars/[^/]+/events$") ? Eventos(peticion.Request.QueryString["timeMin"], peticion.Request.QueryString["timeMax"])
                        : null;
                    respuesta.StatusCode = cuerpo == null ? 404 : 200;
                    byte[] bytes = Encoding.UTF8.GetBytes(cuerpo ?? "no encontrado");
                    await respuesta.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                }
            }
        }

        string Lee(string fichero)
        {
            return File.ReadAllText(Path.Combine(datos, fichero));
        }

        /// <summary>
        /// The events whose start lies in [timeMin, timeMax), by start, as Google answers. A date
        /// in the file may be written "hoy", "hoy+3" or "hoy-10", counted from today.
        /// </summary>
        string Eventos(string desde, string hasta)
        {
            string texto = Regex.Replace(Lee("eventos.json"), @"hoy([+-]\d+)?", m => DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString("yyyy-MM-dd"));
            DateTimeOffset minimo = DateTimeOffset.Parse(desde);
            DateTimeOffset maximo = DateTimeOffset.Parse(hasta);
            JsonNode[] eventos = JsonNode.Parse(texto).AsArray()
                .Select(e => new { Evento = e, Inicio = DateTimeOffset.Parse((string)(e["start"]["dateTime"] ?? e["start"]["date"])) })
                .Where(e => e.Inicio >= minimo && e.Inicio < maximo)
                .OrderBy(e => e.Inicio)
                .Select(e => e.Evento.DeepClone())
                .ToArray();
            return new JsonObject { ["kind"] = "calendar#events", ["items"] = new JsonArray(eventos) }.ToJsonString();
        }
    }

    /// <summary>
    /// SMTP on loopback port 587 with STARTTLS; each message is kept as an .eml file and printed.
    /// </summary>
    public class ServidorCorreo : IDisposable
    {
        readonly SmtpServer.SmtpServer servidor;
        readonly CancellationTokenSource parada = new CancellationTokenSource();
        readonly string carpeta;

        public ServidorCorreo(string carpeta, string certificado)
        {
            this.carpeta = carpeta;
            Directory.CreateDirectory(carpeta);
            certificado = certificado ?? Path.Combine(Path.GetTempPath(), "dorvabex", "smtp");
            ISmtpServerOptions opciones = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(b => b.Endpoint(new IPEndPoint(IPAddress.Loopback, 587)).Certificate(X509Certificate2.CreateFromPemFile(certificado + ".pem", certificado + ".key")))
                .Build();
            SmtpServer.ComponentModel.ServiceProvider servicios = new SmtpServer.ComponentModel.ServiceProvider();
            servicios.Add(new Buzon(this));
            servidor = new SmtpServer.SmtpServer(opciones, servicios);
            _ = servidor.StartAsync(parada.Token);
        }

        public List<MimeMessage> Recibidos { get; } = new List<MimeMessage>();

        /// <summary>
        /// While set, each message is read whole and then refused, as by a server whose
        /// transaction fails.
        /// </summary>
        public bool Rechaza { get; set; }

        public void Dispose()
        {
            parada.Cancel();
            servidor.ShutdownTask.Wait();
        }

        void Guarda(ISessionContext context, ReadOnlySequence<byte> buffer)
        {
            byte[] bytes = buffer.ToArray();
            MimeMessage mensaje = MimeMessage.Load(new MemoryStream(bytes));
            File.WriteAllBytes(Path.Combine(carpeta, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml"), bytes);
            lock (Recibidos)
            {
                Recibidos.Add(mensaje);
            }

            Console.WriteLine("smtp: de " + mensaje.From + " para " + mensaje.To + (context.Pipe.IsSecure ? " (TLS)" : " (SIN TLS)"));
            Console.WriteLine("smtp: asunto " + mensaje.Subject);
            Console.WriteLine("smtp: cuerpo " + (mensaje.HtmlBody ?? mensaje.TextBody));
            foreach (MimePart adjunto in mensaje.Attachments.OfType<MimePart>())
            {
                MemoryStream contenido = new MemoryStream();
                adjunto.Content.DecodeTo(contenido);
                Console.WriteLine("smtp: adjunto " + adjunto.ContentType.MimeType + ", " + contenido.Length + " bytes");
            }
        }

        // Apart from the server, since SmtpServer disposes the store it is handed after each session.
        class Buzon : MessageStore
        {
            readonly ServidorCorreo servidor;

            public Buzon(ServidorCorreo servidor)
            {
                this.servidor = servidor;
            }

            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                if (servidor.Rechaza)
                {
                    return Task.FromResult(SmtpResponse.TransactionFailed);
                }

                servidor.Guarda(context, buffer);
                return Task.FromResult(SmtpResponse.Ok);
            }
        }
    }
}
