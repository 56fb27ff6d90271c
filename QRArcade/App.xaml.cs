using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QRArcade.Vista;
using QRArcade.Modelo;
using Bratania.Xamarin.Popup.Servicios;
using QRArcade.Vista.Popup;
using Rg.Plugins.Popup.Services;
using Bratania.Dotnet.Resultado;

namespace QRArcade
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage mainPage = new MainPage();
            MainPage = mainPage;

            // The returned task is not awaited, so the constructor finishes before the loading
            // popup and images are ready.
            mainPage.IniciarComponenteAsync();
        }

        protected override void OnStart() {}

        protected override void OnSleep() {
            // The as cast gives null when the page CimaPila returns is not a PopupNavegadorWeb,
            // and the null check then skips the cancel.
            PopupNavegadorWeb paginaActiva = ExtensionesPilaPopup.CimaPila(PopupNavigation.Instance) as PopupNavegadorWeb;
            if(paginaActiva != null && paginaActiva.PuedeCancelarLectura) {
                paginaActiva.CancelarLectura();
            }
        }

        protected override void OnResume() {}
    }

    static class UriHelper {
        public static string CompletarUriHttp(string uri) {
            if(string.IsNullOrWhiteSpace(uri)) {
                throw new ArgumentException();
            } else if (uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
                return uri;
            } else if (uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) {
                return uri;
            } else if (uri.StartsWith("://")) {
                return "https" + uri;
            } else if (uri.StartsWith("//")) {
                return "https:" + uri;
            } else if (uri.StartsWith("/")) {
                return "https:/" + uri;
            } else {
                return "https://" + uri;
            }
        }
    }
}
