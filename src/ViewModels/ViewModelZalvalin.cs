/*
 * View model for a page without data: it only takes the shared navigation service from App.
 */
using DorvaBex.Servicios;

namespace DorvaBex.ViewModels
{
    public class ViewModelZalvalin: BaseViewModel
    {
        

        public ViewModelZalvalin()
        {

            NavigationService = App.NavigationService;

        }
    }
}
