/*
 * Builds its view model once at construction, then on every appearance awaits DameRss before
 * binding the page to that view model.
 */
using System;
using DorvaBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RssPage : ContentPage
    {
        ViewModelRss viewModel;

        public RssPage()
        {
            InitializeComponent();

            viewModel = new ViewModelRss();
        }

        protected override async void OnAppearing()
        {
            await viewModel.DameRss();
            // Binding is assigned only after DameRss completes, so the page's bindings first read
            // the view model after that call finishes.
            this.BindingContext = this.viewModel;
        }
    }

}
