/*
 * Drives the app's main menu: each of its five commands opens one page by name through the
 * navigation service taken from App. The command parameter is accepted but not used, and no data
 * is passed to the pages.
 */
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;

namespace DorvaBex.ViewModels
{
    public class ViewModelMain : BaseViewModel
    {
        public ICommand DoIrNoticiasCommand
        {
            get
            {
                // Each read builds a new Command, and the object parameter from the binding is
                // ignored.
                return new Command<object>(async (vm) => await DoIrNoticias());

            }
        }

        public ICommand DoIrEventosCommand
        {
            get
            {
                return new Command<object>(async (vm) => await DoIrEventos());

            }
        }

        public ICommand DoIrZalvalinCommand
        {
            get
            {
                return new Command<object>(async (vm) => await DoIrZalvalin());

            }
        }

        public ICommand DoIrIncidenciaCommand
        {
            get
            {
                return new Command<object>(async (vm) => await DoIrIncidencia());

            }
        }

        public ICommand DoIrHistoricoNotificacionesCommand
        {
            get
            {
                return new Command<object>(async (vm) => await DoIrHistoricoNotificaciones());

            }
        }
        #region CONSTRUCTORES

        /// <summary>
        /// Takes the app-wide navigation service, which the commands below rely on.
        /// </summary>
        public ViewModelMain()
        {


            NavigationService = App.NavigationService;
        }
        #endregion

        #region METODOS_PRIVADOS

        async Task DoIrNoticias()
        {
            // The page name must match a page the navigation service knows; every navigation in
            // these view models passes the same false flag.
            await NavigationService.NavigateAsync("RssPage", false);
        }

        async Task DoIrEventos()
        {
            await NavigationService.NavigateAsync("CalendarioPage", false);
        }

        async Task DoIrZalvalin()
        {
            await NavigationService.NavigateAsync("DetalleZalvalinPage", false);
        }

        async Task DoIrIncidencia()
        {
            await NavigationService.NavigateAsync("IncidenciaPage", false);
        }

        async Task DoIrHistoricoNotificaciones()
        {
            await NavigationService.NavigateAsync("HistoricoNotificacionesPage", false);
        }
        #endregion
    }

}
