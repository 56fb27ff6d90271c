using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Bratania.Xamarin.Popup.Paginas
{
    /// <summary>
    /// Popup shown while something loads: an activity indicator and "Cargando".
    /// </summary>
    public class PopupCarga : PopupPage
    {
        public PopupCarga()
        {
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true },
                    new Label { HorizontalOptions = LayoutOptions.Center, Text = "Cargando" }
                }
            };
        }
    }
}
