/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML and binds it to its own new
 * ViewModelZalvalin.
 */
using DorvaBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleZalvalinPage : ContentPage
    {
        ViewModelZalvalin viewModel;
        public DetalleZalvalinPage()
        {
            InitializeComponent();
            viewModel = new ViewModelZalvalin();
            // Bindings with no explicit source, on this page and its child elements, resolve
            // against this view model.
            BindingContext = viewModel;
        }
    }
}
