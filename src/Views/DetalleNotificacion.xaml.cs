/*
 * Shows one stored push notification by loading the XAML layout, wrapping the given notification
 * in a view model, and setting that view model as the page's binding source.
 */
using DorvaBex.Models;
using DorvaBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleNotificacion : ContentPage
    {
        ViewModelDetalleNotificacion viewModel;
        public DetalleNotificacion(NotificacionPushHistorico datosNotificacion)
        {
            InitializeComponent();

            viewModel = new ViewModelDetalleNotificacion(datosNotificacion);

            // The XAML bindings resolve against this view model.
            this.BindingContext = viewModel;
        }
    }
}
