/*
 * Shows one RSS item: the constructor builds a view model from it and binds it to the page, and
 * every size change asks that view model to recompute its image size.
 */
using DorvaBex.ViewModels;
using Microsoft.Toolkit.Parsers.Rss;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvaBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleRssPage : ContentPage
    {
		ViewModelDetalleRss viewModel;
        public DetalleRssPage(RssSchema datosNoticia)
        {
            InitializeComponent();
            viewModel = new ViewModelDetalleRss(datosNoticia);
            BindingContext = viewModel;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs after the base layout pass, so it fires on each resize, including rotations.
            viewModel.RecalculaTamanoImagen();
        }
    }
}
