using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Bratania.Xamarin.Popup.Servicios
{
    public static class ExtensionesPilaPopup
    {
        /// <summary>
        /// The popup on top of the stack, or null when no popup is shown.
        /// </summary>
        public static PopupPage CimaPila(this IPopupNavigation navegacion) => navegacion.PopupStack.LastOrDefault();
    }
}
