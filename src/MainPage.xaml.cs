using System.ComponentModel;
using DorvaBex.ViewModels;
using Xamarin.Forms;

namespace DorvaBex
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        ViewModelMain viewModel;

        public MainPage()
        {
            InitializeComponent();

            viewModel = new ViewModelMain();

            // Every tap command in the XAML binds by name to a property on this view model.
            BindingContext = viewModel;
        }
    }
}
