/*
 * Shows a calendar page that loads events each time it appears. It uses the next 30 days when
 * App.EstaProximoSeleccionado is set, and the past 15 days otherwise. The one view model is reused
 * across appearances.
 */
using System;
using DorvaBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarioPage : ContentPage
    {
        ViewModelCalendario viewModel;

        public CalendarioPage()
        {
            InitializeComponent();

            viewModel = new ViewModelCalendario();
              
        }

        protected override async void OnAppearing()
        {
            if (App.EstaProximoSeleccionado)
            {
                await viewModel.DameEventos(DateTime.Today, DateTime.Today.AddDays(30));
            }
            else
            {
                await viewModel.DameEventos(DateTime.Today.AddDays(-15), DateTime.Today);
            }
            
            // The binding is set only after the load is awaited, so the page shows no events until
            // the first fetch finishes.
            this.BindingContext = viewModel;
        }
    }
}
