/*
 * Loads Google Calendar events for one of two date windows, the fifteen days up to today or the
 * thirty days from today, into an observable list the page binds to. Each window command records
 * the choice both here and in the shared App.EstaProximoSeleccionado, so a page built later starts
 * with the same choice, and then calls DameEventos. DameEventos numbers each request with
 * ultimaPeticion, and only the latest request fills the list and clears EstaCargando. Picking an
 * event opens its detail page with the Event as parameter.
 */
using System;
using System.Threading.Tasks;
using DorvaBex.Servicios;
using System.Collections.ObjectModel;
using Xamarin.Forms;

using System.Windows.Input;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Calendar.v3;

namespace DorvaBex.ViewModels
{
    public class ViewModelCalendario : BaseViewModel
    {
        /// <summary>
        /// Built on the first read of its property and then reused, so bindings get the same
        /// command object each time.
        /// </summary>
        ICommand doVerEventosAnterioresCommand;
        ICommand doVerEventosProximosCommand;
        #region VARIABLES_PRIVADAS
        bool estaCargando;
        bool estaProximoSeleccionado;
        private bool tieneDatos;
        /// <summary>
        /// Counts DameEventos calls; a call whose number is no longer the latest discards its
        /// result.
        /// </summary>
        int ultimaPeticion;

        ServicioCalendarioGoogle servicioCalendario;

        #endregion

        #region PROPIEDADES_PUBLICAS
        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }

        public bool TieneDatos 
        {       
            get { return tieneDatos; }
            set
            {
                SetPropertyValue(ref tieneDatos, value);
                
            }
        }

        public bool EstaProximoSeleccionado
        {
            get { return estaProximoSeleccionado; }
            set
            {
                SetPropertyValue(ref estaProximoSeleccionado, value);
                
            }
        }

        public ICommand DoIrEventoCommand
        {
            get
            {
                // A new command is built on each read; its parameter is the tapped item, which is
                // handed on to DoIrEvento.
                return new Command<object>(async (vm) => await DoIrEvento(vm));
            }
        }

        public ICommand DoVerEventosAnterioresCommand
        {
            get
            {
                return doVerEventosAnterioresCommand ?? (
                       doVerEventosAnterioresCommand = new Command(async () =>
                       await DoVerEventosAnterioresCommandExecute()));
            }
        }
        public ICommand DoVerEventosProximosCommand
        {
            get
            {
                return doVerEventosProximosCommand ?? (
                       doVerEventosProximosCommand = new Command(async () =>
                       await DoVerEventosProximosCommandExecute()));
            }
        }

        public ObservableCollection<Event> ListaEventos { get; } = new ObservableCollection<Event>();

        public ViewModelCalendario()
        {
            servicioCalendario = new ServicioCalendarioGoogle();

            TieneDatos = false;

            // A page opened again shows the window chosen before, with its button styled.
            EstaProximoSeleccionado = App.EstaProximoSeleccionado;

            NavigationService = App.NavigationService;
        }
        #endregion

        #region METODOS_PRIVADOS

        async Task DoVerEventosAnterioresCommandExecute()
        {
            App.EstaProximoSeleccionado = false;

            EstaProximoSeleccionado = false;

            // Fifteen days ending today: on the 20th it asks from the 5th at midnight to the 20th
            // at midnight.
            await DameEventos(DateTime.Today.AddDays(-15), DateTime.Today);
        }

        async Task DoVerEventosProximosCommandExecute()
        {
            App.EstaProximoSeleccionado = true;

            EstaProximoSeleccionado = true;

            await DameEventos(DateTime.Today, DateTime.Today.AddDays(30));

        }

        async Task DoIrEvento(object evento)
        {
            // The as cast yields null for anything that is not an Event, and that null is still
            // passed to the detail page.
            Event eventoTarget = evento as Event;
            await NavigationService.NavigateAsync("DetalleCalendarioPage", eventoTarget, false);
        }

        #endregion

        #region METODOS_PUBLICOS

        public async Task DameEventos(DateTime desdeFecha, DateTime hastaFecha)
        {
            EstaCargando = true;

            // Incremented before the await, so a later call bumps the counter while this one
            // waits. For example, the past window starts request 1 and the next window starts
            // request 2; when request 1 returns, 1 != 2 and it stops.
            int peticion = ++ultimaPeticion;

            // Emptied at once, so the old window's events disappear while the new ones load.
            ListaEventos.Clear();

            var eventos = await servicioCalendario.DameEventos(desdeFecha, hastaFecha);

            // A window chosen while this request ran has replaced it, so its events are not shown.
            if (peticion != ultimaPeticion)
            {
                return;
            }

            foreach (var evento in eventos.Items)
            {
                ListaEventos.Add(evento);
            }

            TieneDatos = eventos != null && eventos.Items != null && eventos.Items.Count > 0;
            

            // Reached only by the latest request, which also ends the loading state left on by any
            // request it replaced.
            EstaCargando = false;
        }

        #endregion
    }
}
