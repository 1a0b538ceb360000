/*
 * SetPropertyValue stores a field and raises PropertyChanged only on a real change. The header
 * commands either pop the current page through NavigationService or open the social pages with
 * Device.OpenUri. NavigationService is not set here, so it must be assigned before the back
 * command runs, or that command throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using DorvaBex.Controllers;
using Xamarin.Forms;

namespace DorvaBex.ViewModels
{
    /// <summary>
    /// Shared by every view model: change notification, navigation and the header's back,
    /// Facebook and Instagram commands.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region VARIABLES_PRIVADAS
        const string UrlFacebook = "https://www.facebook.example/concejovillamonte";
        const string UrlInstagram = "https://www.instagram.example/concejovillamonte";
        #endregion

        #region PROPIEDADES_PUBLICAS
        public event PropertyChangedEventHandler PropertyChanged;

        public ServicioNavegacion NavigationService { get; set; }

        public ICommand DoVolverCommand
        {
            get
            {
                // Each read of the property builds a new Command object.
                return new Command(async () => await DoVolver());
            }
        }

        public ICommand DoIrFacebookCommand
        {
            get
            {
                return new Command(() => Device.OpenUri(new Uri(UrlFacebook)));
            }
        }

        public ICommand DoIrInstagramCommand
        {
            get
            {
                return new Command(() => Device.OpenUri(new Uri(UrlInstagram)));
            }
        }
        #endregion

        #region METODOS_PRIVADOS
        protected void SetPropertyValue<T>(ref T campo, T valor, [CallerMemberName] string propiedad = null)
        {
            // Uses the type's default equality, so setting the same string "abc" again raises no
            // PropertyChanged.
            if (EqualityComparer<T>.Default.Equals(campo, valor))
            {
                return;
            }

            campo = valor;
            // With CallerMemberName, a property setter that calls SetPropertyValue(ref campo,
            // value) reports its own property name without passing it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propiedad));
        }

        async Task DoVolver()
        {
            // False: the page is popped without animation.
            await NavigationService.GoBackAsync(false);
        }
        #endregion
    }
}
