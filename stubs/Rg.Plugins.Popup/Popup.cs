// Stand-in for Rg.Plugins.Popup, which NuGet does not serve here: only the members the app calls.
// PopupNavigation keeps a real stack of the popups shown; its "renderer" is a line on the terminal.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage { }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PilaPopups();

        class PilaPopups : IPopupNavigation
        {
            readonly List<PopupPage> pila = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => pila;

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                pila.Add(page ?? throw new ArgumentNullException(nameof(page)));
                Console.WriteLine("[popup abierto: " + page.GetType().Name + "]");
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (pila.Count == 0) throw new InvalidOperationException("No hay popups en la pila");
                PopupPage page = pila[pila.Count - 1];
                pila.RemoveAt(pila.Count - 1);
                Console.WriteLine("[popup cerrado: " + page.GetType().Name + "]");
                return Task.CompletedTask;
            }
        }
    }
}
