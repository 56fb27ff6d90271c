/*
 * Shows the shared machine list in a popup and, after the user confirms a tapped machine, opens
 * that machine's URL in a web browser popup. If the opening page is already a browser popup, this
 * catalog is closed and that browser is redirected; otherwise a new browser popup is pushed on
 * top.
 */
using System;
using QRArcade.Vista.Util;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QRArcade.Vista.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupCatalogoMaquinas : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Page that opened this catalog; its type decides whether a selection reuses it or pushes
        /// a new browser.
        /// </summary>
        private readonly Xamarin.Forms.Page padre;
        public PopupCatalogoMaquinas(Xamarin.Forms.Page padre)
        {
            this.padre = padre;
            InitializeComponent();
            try
            {
                // Binds the single pool-owned list, so every catalog popup shows the same item
                // objects.
                VistaMaquinas.ItemsSource = PoolMaquinasVista.InstanciaUnica.MaquinasVista;
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.ToString(), "Aceptar");
            }
        }

        async void VistaMaquinas_ItemTappedAsync(object sender, ItemTappedEventArgs e)
        {
            MaquinaVista maquinaVista = (MaquinaVista)VistaMaquinas.SelectedItem;
            if (await DisplayAlert("Máquina", "Ha seleccionado " + maquinaVista.Maquina.Nombre + ". ¿Cargar la ficha de la máquina seleccionada?", "Sí", "No"))
            {
                if (padre is PopupNavegadorWeb navegador)
                {
                    // Removes the topmost popup, this catalog, before the parent browser changes
                    // its URL.
                    await PopupNavigation.Instance.PopAsync();

                    navegador.CambiarUrl(maquinaVista.Maquina.Url);
                    
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new PopupNavegadorWeb(maquinaVista.Maquina.Url));
                }
                
            }
        }

        // Released when the popup closes, on the UI thread, while its views are still alive.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            VistaMaquinas.SelectedItem = null;
            VistaMaquinas.ItemsSource = null;
        }
    }
}
