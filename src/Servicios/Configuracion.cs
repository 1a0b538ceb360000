using System;

namespace DorvaBex.Servicios
{
    /// <summary>
    /// The addresses the app talks to; each can be pointed elsewhere by its environment variable.
    /// The mail account's password has no value here, so that the app's code does not carry it.
    /// </summary>
    public static class Configuracion
    {
        public static string UrlRss
        {
            get { return Dame("DORVABEX_URL_RSS", "https://www.ayuntamiento.example/es/noticias?format=feed&type=rss"); }
        }

        public static string UrlHistoricoPush
        {
            get { return Dame("DORVABEX_URL_HISTORICO_PUSH", "https://www.ayuntamiento.example/app/historico-push"); }
        }

        public static string HostSmtp
        {
            get { return Dame("DORVABEX_HOST_SMTP", "smtp.ayuntamiento.example"); }
        }

        public static string ClaveSmtp
        {
            get { return Dame("DORVABEX_CLAVE_SMTP", null); }
        }

        public static string UrlCalendarioGoogle
        {
            get { return Dame("DORVABEX_URL_CALENDARIO_GOOGLE", "https://www.googleapis.com/calendar/v3/"); }
        }

        public static string ClaveApiGoogle
        {
            get { return Dame("DORVABEX_CLAVE_API_GOOGLE", "GOOGLE_API_KEY"); }
        }

        public static string IdCalendarioGoogle
        {
            get { return Dame("DORVABEX_ID_CALENDARIO_GOOGLE", "GOOGLE_CALENDAR_ID"); }
        }

        static string Dame(string variable, string valorPorDefecto)
        {
            return Environment.GetEnvironmentVariable(variable) ?? valorPorDefecto;
        }
    }
}
