/*
 * Main screen of the app. The constructor loads the XAML and adds a QR generation button in code.
 * IniciarComponenteAsync then covers image loading with a loading popup: it pushes the popup,
 * assigns the four images from the IManejadorAssets dependency service, and pops it. Each button
 * opens a popup: the machine catalogue, a web browser popup for a scanned QR code or a fixed
 * catalogue address, or the QR generator. The automatic-reading button flips the shared
 * Configuracion.LecturaAutomatica flag and swaps its icon to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using ZXing.Mobile;
using QRArcade.Util;
using Rg.Plugins.Popup.Services;
using QRArcade.Vista.Popup;
using Xamarin.Forms.Xaml;
using Bratania.Xamarin.Popup.Paginas;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace QRArcade.Vista
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            AddBotonGenerarQR();
        }

        // Este método debe ejecutarse antes de que el usuario vea la interfaz de usuario
        // Es la forma más eficaz que se ha encontrado hasta ahora para asegurarse de
        // que todos los componentes se hayan cargado sin producirse condiciones de carrera,
        // dado que podrían imágenes que no estuvieran cargadas.
        public async Task IniciarComponenteAsync() {
            // 1. Cargamos el popup de carga:
            await PopupNavigation.Instance.PushAsync(new PopupCarga());

            // 2. Obtenemos las imágenes:
            IManejadorAssets manejadorAssets = DependencyService.Get<IManejadorAssets>();
            // FromStream takes a factory, so each asset stream is read when the image loads, not
            // at this line.
            LogoMuseoArcade.Source = ImageSource.FromStream(() => manejadorAssets.LogoLetrasNegras);
            VerCatalogoImagen.Source = ImageSource.FromStream(() => manejadorAssets.IconoMaquinaArcade);
            EscanearCodigoQRImagen.Source = ImageSource.FromStream(() => manejadorAssets.IconoCodigoQR);
            LeerAutomaticamente.Source = ImageSource.FromStream(() => manejadorAssets.IconoOyenteBlancoNegro);

            // 3. Eliminamos el popup de carga.
            await PopupNavigation.Instance.PopAsync();
        }

        void AddBotonGenerarQR() {
            Button botonGenerarQR = new Button() {
                HorizontalOptions = LayoutOptions.Fill,
                Text = "Generar código QR"
            };

            botonGenerarQR.Clicked += GenerarCodigoQR_Clicked;

            // The button goes at the end of PanelCentral, after the children declared in the XAML.
            PanelCentral.Children.Add(botonGenerarQR);
        }

        /// <summary>
        /// The memory is logged before and after a forced collection, so the console shows how much
        /// the catalogue popup adds.
        /// </summary>
        void VerCatalogo_Clicked(Object sender, EventArgs e) {
            System.Console.WriteLine("VerCatalogo_Clicked: Total Memory: " + GC.GetTotalMemory(false));
            System.Console.WriteLine("Calling Garbage Collector...");
            GC.Collect();
            System.Console.WriteLine("Done.");
            System.Console.WriteLine("VerCatalogo_Clicked: Total Memory: " + GC.GetTotalMemory(false));

            try {
                System.Console.WriteLine("Instantiating PopupCatalogoMaquinas...");
                PopupCatalogoMaquinas popupCatalogo = new PopupCatalogoMaquinas(this);
                System.Console.WriteLine("Done.");
                System.Console.WriteLine("VerCatalogo_Clicked: Total Memory: " + GC.GetTotalMemory(false));
                System.Console.WriteLine("Pushing PopupCatalogoMaquinas to UI...");
                // The push is not awaited. The catch below shows errors from building the popup to
                // the user as the full exception text.
                PopupNavigation.Instance.PushAsync(popupCatalogo);
            } catch(Exception ex) {
                DisplayAlert("Error", ex.ToString(), "Aceptar");
            }

        }

        async void EscanearCodigoQR_ClickedAsync(Object sender, EventArgs e) {
            var scanner = new MobileBarcodeScanner();
            var beginOptions = new MobileBarcodeScanningOptions() {
                PossibleFormats = new List<ZXing.BarcodeFormat>{ZXing.BarcodeFormat.QR_CODE }
            };

            // Only QR codes are decoded. A null result, such as when no code is read, opens
            // nothing.
            var resultado = await scanner.Scan(beginOptions);
            if(resultado != null) {
                // The scanned text is passed on unchanged.
                await PopupNavigation.Instance.PushAsync(new PopupNavegadorWeb(resultado.Text));
            }
        }

        async void VerCatalogoWeb_ClickedAsync(Object sender, EventArgs e) {
            await PopupNavigation.Instance.PushAsync(new PopupNavegadorWeb("https://museo.example/es/maquinas.html"));
        }

        void GenerarCodigoQR_Clicked(Object sender, EventArgs e) {
            PopupNavigation.Instance.PushAsync(new PopupGenerarQR());
        }

        void LeerAutomaticamente_Clicked(Object sender, EventArgs e) {
            // The icon set at start is always the black-and-white one, whatever the flag's value.
            // After the toggle, colour means on and black-and-white means off.
            Configuracion.LecturaAutomatica = !Configuracion.LecturaAutomatica; // NOT
            IManejadorAssets manejadorAssets = DependencyService.Get<IManejadorAssets>();
            if(Configuracion.LecturaAutomatica) {
                LeerAutomaticamente.Source = ImageSource.FromStream(() => manejadorAssets.IconoOyenteColor);
            } else {
                LeerAutomaticamente.Source = ImageSource.FromStream(() => manejadorAssets.IconoOyenteBlancoNegro);
            }
        }
    }
}
