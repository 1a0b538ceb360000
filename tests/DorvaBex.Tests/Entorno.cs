using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DorvaBex.Dispositivo;
using DorvaBex.Servidores;
using Xunit;

// The app keeps its state in statics (Application.Current, Device), as on a phone: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorvaBex.Tests
{
    /// <summary>
    /// The stand-in servers on loopback, with the app's settings pointed at them. Each test writes
    /// the data files it needs.
    /// </summary>
    public class Entorno : IDisposable
    {
        public Entorno()
        {
            Environment.SetEnvironmentVariable("DORVABEX_URL_RSS", "http://localhost:5081/es/noticias?format=feed&type=rss");
            Environment.SetEnvironmentVariable("DORVABEX_URL_HISTORICO_PUSH", "http://localhost:5081/app/historico-push");
            Environment.SetEnvironmentVariable("DORVABEX_URL_CALENDARIO_GOOGLE", "http://localhost:5081/calendar/v3/");
            Environment.SetEnvironmentVariable("DORVABEX_HOST_SMTP", "localhost");
            Web = new ServidorWeb(5081, Datos);
            Correo = new ServidorCorreo(Directory.CreateTempSubdirectory("dorvabex-correos").FullName, null);
        }

        public string Datos { get; } = Directory.CreateTempSubdirectory("dorvabex-datos").FullName;
        public ServidorWeb Web { get; }
        public ServidorCorreo Correo { get; }

        public void Escribe(string fichero, string contenido)
        {
            File.WriteAllText(Path.Combine(Datos, fichero), contenido);
        }

        public void Dispose()
        {
            Web.Dispose();
            Correo.Dispose();
        }
    }

    [CollectionDefinition("App")]
    public class ColeccionApp : ICollectionFixture<Entorno>
    {
    }

    /// <summary>
    /// Finds on the printed screen what a user would tap or type into.
    /// </summary>
    public static class Pantalla
    {
        public static int Numero(this Telefono telefono, string texto, int orden = 0)
        {
            return telefono.Pantalla().Split(Environment.NewLine)
                .Select(linea => Regex.Match(linea, @"^\s*\[(\d+)\] (.*)$"))
                .Where(m => m.Success && m.Groups[2].Value.Contains(texto))
                .Select(m => int.Parse(m.Groups[1].Value))
                .ElementAt(orden);
        }

        public static void Toca(this Telefono telefono, string texto, int orden = 0)
        {
            telefono.Pulsa(telefono.Numero(texto, orden));
        }

        public static void Teclea(this Telefono telefono, string campo, int orden, string texto)
        {
            telefono.Escribe(telefono.Numero(campo, orden), texto);
        }

        public static T Modelo<T>(this Telefono telefono)
        {
            return (T)telefono.PaginaActual.BindingContext;
        }
    }
}
