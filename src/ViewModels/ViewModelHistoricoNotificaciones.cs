/*
 * Loads the history of received push notifications from ServicioHistoricoPush into an observable
 * list, and opens a notification's detail page when one is picked. Each load clears the list and
 * refills it with copies of the returned items. Their dates carry a suffix that
 * ViewModelDetalleNotificacion removes again.
 */
using System;
using System.Threading.Tasks;
using DorvaBex.Models;
using DorvaBex.Servicios;
using System.Collections.ObjectModel;
using Microsoft.Toolkit.Parsers.Rss;

using Xamarin.Forms;

using System.Windows.Input;
using System.Net.Http;

namespace DorvaBex.ViewModels
{
    public class ViewModelHistoricoNotificaciones : BaseViewModel
    {
        #region VARIABLES_PRIVADAS
        bool estaCargando;
        ServicioHistoricoPush servicioHistorico;

        #endregion

        #region PROPIEDADES_PUBLICAS



        public ICommand DoIrNotificacionCommand
        {
            get
            {
                return new Command<object>(async (vm) => await DoIrNotificacion(vm));
            }
        }

        public ObservableCollection<NotificacionPushHistorico> ListaNotificacionesHistorico { get; } = new ObservableCollection<NotificacionPushHistorico>();

        public ViewModelHistoricoNotificaciones()
        {

            NavigationService = App.NavigationService;

            servicioHistorico = new ServicioHistoricoPush();


        }

        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }

        /// <summary>
        /// Nothing is cached: every call clears the list first and fetches the whole history again.
        /// </summary>
        public async Task DameHistoricoNotificacionesAsync()
        {


            EstaCargando = true;
            
            ListaNotificacionesHistorico.Clear();

            var listaNotificaciones = await servicioHistorico.DameHistoricoNotificacionesAsync();

            foreach (var notificacion in listaNotificaciones)
            {
                // Adds a copy rather than the returned object, so appending the suffix to fecha
                // leaves the service's items unchanged.
                ListaNotificacionesHistorico.Add(new NotificacionPushHistorico { cuerpo = notificacion.cuerpo, fecha = notificacion.fecha + " tagparaserborrado", message_id = notificacion.message_id, titulo = notificacion.titulo });
            }
            EstaCargando = false;
        }

        #endregion

        #region METODOS_PRIVADOS

        async Task DoIrNotificacion(object notificacion)
        {
            // Passes the tapped object on unchanged, without the type check done by the RSS and
            // calendar lists.
            await NavigationService.NavigateAsync("DetalleNotificacion", notificacion, false);
        }

        #endregion
    }
}
