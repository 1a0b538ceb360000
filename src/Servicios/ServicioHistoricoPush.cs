using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DorvaBex.Models;
using Newtonsoft.Json;

namespace DorvaBex.Servicios
{
    /// <summary>
    /// Reads the push notification history that the council's web keeps as a JSON list.
    /// </summary>
    public class ServicioHistoricoPush
    {
        public async Task<List<NotificacionPushHistorico>> DameHistoricoNotificacionesAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                string json = await client.GetStringAsync(Configuracion.UrlHistoricoPush);
                return JsonConvert.DeserializeObject<List<NotificacionPushHistorico>>(json);
            }
        }
    }
}
