using System;
using DorvaBex.Controllers;
using DorvaBex.Styles;
using DorvaBex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorvaBex
{
    public partial class App : Application
    {
        #region VARIABLES_PRIVADAS
        // Screens up to this size in pixels take the small style.
        const int AnchoPantallaPequena = 768;
        const int AltoPantallaPequena = 1280;
        #endregion

        #region PROPIEDADES_PUBLICAS
        public static ServicioNavegacion NavigationService { get; set; }

        /// <summary>
        /// Window chosen on CalendarioPage, kept while the app runs: true for the coming events.
        /// </summary>
        public static bool EstaProximoSeleccionado { get; set; }
        #endregion

        public App()
        {
            InitializeComponent();

            CargaEstilos();

            NavigationService = new ServicioNavegacion();
            foreach (Type pagina in new[] { typeof(RssPage), typeof(CalendarioPage), typeof(DetalleZalvalinPage), typeof(IncidenciaPage), typeof(HistoricoNotificacionesPage), typeof(DetalleRssPage), typeof(DetalleCalendarioPage), typeof(DetalleNotificacion) })
            {
                NavigationService.RegistraRuta(pagina.Name, pagina);
            }

            // The view models read NavigationService when they are built, so it is set first.
            MainPage = new NavigationPage(new MainPage());
        }

        #region METODOS_PRIVADOS
        void CargaEstilos()
        {
            DisplayInfo pantalla = DeviceDisplay.MainDisplayInfo;
            bool esPantallaPequena = pantalla.Width <= AnchoPantallaPequena && pantalla.Height <= AltoPantallaPequena;

            Resources.MergedDictionaries.Add(esPantallaPequena ? (ResourceDictionary)EstiloSmall.SharedInstance : EstiloGeneral.SharedInstance);
        }
        #endregion
    }
}
