/*
 * Shows one stored push notification: its title, body and date are copied once into bindable
 * properties when the view model is built.
 */
using System;
using DorvaBex.Models;
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Forms;

namespace DorvaBex.ViewModels
{
    public class ViewModelDetalleNotificacion : BaseViewModel
    {
        #region VARIABLES_PRIVADAS
        string fecha;
        string titulo;
        string cuerpo;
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
        public string Cuerpo
        {
            get { return cuerpo; }
            set
            {
                SetPropertyValue(ref cuerpo, value);
            }
        }

        public string Fecha
        {
            get { return fecha; }
            set
            {
                SetPropertyValue(ref fecha, value);
            }
        }
        #endregion

        #region CONSTRUCTORES
        public ViewModelDetalleNotificacion(NotificacionPushHistorico datosNotificacion)
        {
            NavigationService = App.NavigationService;

            Titulo = datosNotificacion.titulo;

            // Removes every occurrence of the text tagparaserborrado from the date.
            // ViewModelHistoricoNotificaciones appends that text, after a space, to each date it
            // lists, and the space is left in place.
            Fecha = datosNotificacion.fecha.Replace("tagparaserborrado","");
            Cuerpo = datosNotificacion.cuerpo;

        }

#endregion
    }
}
