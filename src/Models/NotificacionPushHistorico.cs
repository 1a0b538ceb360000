namespace DorvaBex.Models
{
    /// <summary>
    /// One entry of the push notification history, named as the council's service sends it.
    /// </summary>
    public class NotificacionPushHistorico
    {
        public string titulo { get; set; }
        public string fecha { get; set; }
        public string cuerpo { get; set; }
        public string message_id { get; set; }
    }
}
