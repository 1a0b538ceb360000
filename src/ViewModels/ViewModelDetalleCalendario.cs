/*
 * Copies the title, description and start date of one Google Calendar event into bindable
 * properties for the event detail page.
 */
using System;
using DorvaBex.Models;
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Forms;
using Google.Apis.Calendar.v3.Data;

namespace DorvaBex.ViewModels
{
    public class ViewModelDetalleCalendario : BaseViewModel
    {
        #region VARIABLES_PRIVADAS
        string titulo;
        string resumen;
        
        DateTime fechaEvento;
        #endregion

        #region PROPIEDADES_PUBLICAS

        public string Titulo
        {
            get { return titulo; }
            set
            {
                SetPropertyValue(ref titulo, value);
            }
        }
        public string Resumen
        {
            get { return resumen; }
            set
            {
                SetPropertyValue(ref resumen, value);
            }
        }
        public DateTime FechaEvento
        {
            get { return fechaEvento; }
            set
            {
                SetPropertyValue(ref fechaEvento, value);
            }
        }
        #endregion

        #region CONSTRUCTORES
        /// <summary>
        /// Needs a non-null event. A timed start is boxed as a DateTime, while an all-day Date text
        /// is parsed with the current culture. A Start with neither gives DateTime.MinValue.
        /// </summary>
        public ViewModelDetalleCalendario(Event evento)
        {
            NavigationService = App.NavigationService;

            Titulo = evento.Summary;
            Resumen = evento.Description;
            // All-day events have no Start.DateTime, only their day in Start.Date ("yyyy-mm-dd").
            FechaEvento = Convert.ToDateTime(evento.Start.DateTime ?? (object)evento.Start.Date);
        }

#endregion
    }
}
