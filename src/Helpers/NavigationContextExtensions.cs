using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace TeldeVex.Helpers
{
    public static class NavigationContextExtensions
    {
        /// <summary>The page the user sees from this root: the last modal page, else the top of the navigation stack.</summary>
        public static Page ToNavigationContext(this Page pagina)
        {
            return pagina.Navigation.ModalStack.LastOrDefault() ?? pagina.Navigation.NavigationStack.LastOrDefault() ?? pagina;
        }

        /// <summary>A navigation service that navigates from this page.</summary>
        public static INavigationService GetNavigationService(this Page pagina)
        {
            return new PageNavigationService(pagina);
        }
    }
}
