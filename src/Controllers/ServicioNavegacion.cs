/*
 * Maps route names to page types and pushes a new instance of the mapped type onto the navigation
 * stack of the current MainPage; routes must be registered before any NavigateAsync call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorvaBex.Controllers
{
    /// <summary>
    /// Opens pages by route name on the app's NavigationPage; a parameter is handed to the page's
    /// constructor.
    /// </summary>
    public class ServicioNavegacion
    {
        #region VARIABLES_PRIVADAS
        readonly Dictionary<string, Type> rutas = new Dictionary<string, Type>();
        #endregion

        #region METODOS_PUBLICOS
        public void RegistraRuta(string ruta, Type tipoPagina)
        {
            // Registering a name again replaces its page type instead of throwing.
            rutas[ruta] = tipoPagina;
        }

        public Task NavigateAsync(string ruta, bool animado)
        {
            // An unregistered route throws KeyNotFoundException, and the page type needs a public
            // parameterless constructor.
            return Navegacion.PushAsync((Page)Activator.CreateInstance(rutas[ruta]), animado);
        }

        public Task NavigateAsync(string ruta, object parametro, bool animado)
        {
            return Navegacion.PushAsync((Page)Activator.CreateInstance(rutas[ruta], parametro), animado);
        }

        public Task GoBackAsync(bool animado)
        {
            return Navegacion.PopAsync(animado);
        }
        #endregion

        #region METODOS_PRIVADOS
        INavigation Navegacion
        {
            // Read on every call, so it always follows whichever page is MainPage at that moment.
            get { return Application.Current.MainPage.Navigation; }
        }
        #endregion
    }
}
