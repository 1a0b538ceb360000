/*
 * Xamarin.Forms page that shows one Google Calendar event by wrapping it in a
 * ViewModelDetalleCalendario and making that view model the page's binding context.
 */
using DorvaBex.Controllers;
using DorvaBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Google.Apis.Calendar.v3.Data;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleCalendarioPage : ContentPage
    {
        ViewModelDetalleCalendario viewModel;
        public DetalleCalendarioPage(Event evento)
        {
            InitializeComponent();
            viewModel = new ViewModelDetalleCalendario(evento);
            // Assigned after InitializeComponent, so the bindings declared in XAML already exist
            // and resolve against this view model.
            BindingContext = viewModel;
        }
    }
}
