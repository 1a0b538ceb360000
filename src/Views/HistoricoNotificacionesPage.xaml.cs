/*
 * Shows a notification history page; its view model is created once, and each time the page
 * appears it awaits the history load before binding.
 */
using System;
using DorvaBex.Models;
using DorvaBex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricoNotificacionesPage : ContentPage
    {
        ViewModelHistoricoNotificaciones viewModel;
        public HistoricoNotificacionesPage()
        {
            InitializeComponent();
            viewModel = new ViewModelHistoricoNotificaciones();
        }

        protected async override void OnAppearing()
        {
            await viewModel.DameHistoricoNotificacionesAsync();
            // Binding only after the await means the page's bindings first see loaded data; this
            // repeats on every appearance.
            this.BindingContext = viewModel;
        }
    }
}
