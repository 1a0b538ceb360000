/*
 * Builds a compiled-XAML Xamarin.Forms page whose bindings read from its own new
 * ViewModelIncidencias.
 */
using DorvaBex.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidenciaPage : ContentPage
    {
        private ViewModelIncidencias viewModel;

        public IncidenciaPage()
        {
            InitializeComponent();

			viewModel = new ViewModelIncidencias();
            
            // XAML bindings without an explicit source resolve against this object, so each page
            // instance binds to its own view model.
            this.BindingContext = viewModel;
        }
    }
}
