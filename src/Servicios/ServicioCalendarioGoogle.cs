using System;
using System.Threading.Tasks;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;

namespace DorvaBex.Servicios
{
    /// <summary>
    /// Reads the council's public Google Calendar with an API key.
    /// </summary>
    public class ServicioCalendarioGoogle
    {
        #region VARIABLES_PRIVADAS
        readonly CalendarService servicio = new CalendarService(new BaseClientService.Initializer
        {
            ApiKey = Configuracion.ClaveApiGoogle,
            ApplicationName = "DorvaBex",
            BaseUri = Configuracion.UrlCalendarioGoogle
        });
        #endregion

        /// <summary>
        /// The events that start in the window, one entry per occurrence, in order of start.
        /// </summary>
        public async Task<Events> DameEventos(DateTime desdeFecha, DateTime hastaFecha)
        {
            EventsResource.ListRequest peticion = servicio.Events.List(Configuracion.IdCalendarioGoogle);
            peticion.TimeMin = desdeFecha;
            peticion.TimeMax = hastaFecha;
            peticion.SingleEvents = true;
            peticion.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;

            return await peticion.ExecuteAsync();
        }
    }
}
