using System.Text.RegularExpressions;

namespace DorvaBex.Servicios
{
    public static class UtilidadesRegex
    {
        static readonly Regex regexCorreo = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// False for null or empty too, since callers check the address before its emptiness.
        /// </summary>
        public static bool EsDireccionCorreoValida(string correo)
        {
            return !string.IsNullOrEmpty(correo) && regexCorreo.IsMatch(correo);
        }
    }
}
