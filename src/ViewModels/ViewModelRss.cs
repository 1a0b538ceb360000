/*
 * Downloads the RSS feed at Configuracion.UrlRss, parses it and fills an observable list of items,
 * each with a Summary trimmed from its content. Picking an item opens its detail page. The list is
 * loaded once per view model: later calls return at once while it holds items.
 */
using System;
using System.Threading.Tasks;
using DorvaBex.Servicios;
using System.Collections.ObjectModel;
using Microsoft.Toolkit.Parsers.Rss;

using Xamarin.Forms;

using System.Windows.Input;
using System.Net.Http;
using System.Linq;

namespace DorvaBex.ViewModels
{
    public class ViewModelRss: BaseViewModel
    {
        #region VARIABLES_PRIVADAS
        bool estaCargando;
        

        #endregion

        #region PROPIEDADES_PUBLICAS



        public ICommand DoIrNoticiaCommand
        {
            get
            {
                return new Command<object>(async (vm) => await DoIrNoticia(vm));
            }
        }

        public ObservableCollection<RssSchema> ListaRss { get; } = new ObservableCollection<RssSchema>();

        public ViewModelRss()
        {
            
            NavigationService = App.NavigationService;

        }

        public bool EstaCargando
        {
            get { return estaCargando; }
            set
            {
                SetPropertyValue(ref estaCargando, value);
            }
        }

        public async Task DameRss()
        {

            // ListaRss is created with the view model and never replaced, so only the count
            // matters. An empty feed leaves the list empty, and the next call downloads again.
            if (ListaRss != null && ListaRss.Count > 0)
            {
                return;
            }

            EstaCargando = true;
            string url = Configuracion.UrlRss;

            string rssData = null;

            ListaRss.Clear();

            // Errors from the request are not caught here; they reach the caller of DameRss.
            using (HttpClient client = new HttpClient())
            {
                rssData = await client.GetStringAsync(url);

            }

            if (rssData != null)
            {
                // ToList runs the parse once, so the count check and the loop see the same items.
                var items = new RssParser().Parse(rssData).ToList();
                if (items != null && items.Count > 0)
                {
                    foreach (RssSchema rssItem in items)
                    {
                        // Keeps the content after the first "</p>" and drops its last character.
                        // For "<p>a</p>xyz" the summary is "xy"; with no "</p>" it is the whole
                        // content, and with nothing after the "</p>" it is empty.
                        int finParrafo = rssItem.Content.IndexOf("</p>");
                        rssItem.Summary = finParrafo < 0 ? rssItem.Content : rssItem.Content.Substring(finParrafo + 4, Math.Max(0, rssItem.Content.Length - 1 - finParrafo - 4));

                        ListaRss.Add(rssItem);
                    }
                }

            }

            EstaCargando = false;
        }

        #endregion

        #region METODOS_PRIVADOS

        async Task DoIrNoticia(object noticia)
        {
            // Anything that is not an RssSchema becomes null before being passed on.
            RssSchema noticiaTarget = noticia as RssSchema;
            await NavigationService.NavigateAsync("DetalleRssPage", noticiaTarget, false);
        }

        #endregion
    }
}
