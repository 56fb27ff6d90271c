/*
 * Shows a web page in a popup and can read a machine page's text aloud with text-to-speech. A
 * state object, either NoIniciado or Leyendo, decides what the read/stop button does. Each state
 * replaces itself by writing the page's estado field and the button label. A web read downloads a
 * text file named after the URL's last segment and then speaks it. Cancelling fires the shared
 * token and returns to NoIniciado, and any navigation or back tap cancels a running read.
 */
using Bratania.Xamarin.Extensiones;
using QRArcade.Util;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QRArcade.Vista.Popup
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PopupNavegadorWeb
  {
    /// <summary>
    /// Only the constructor and the state classes assign this.
    /// </summary>
    private EstadoLectura estado;

    public PopupNavegadorWeb(string uri)
    {
      // Assigned first, so the state checks below never meet null.
      estado = new NoIniciado(this);

      InitializeComponent();

      IManejadorAssets manejadorAssets = DependencyService.Get<IManejadorAssets>();
      LogoSmall.Source = ImageSource.FromStream(() => manejadorAssets.LogoLetrasBlancas);

      VistaNavegador.Source = new UrlWebViewSource { Url = UriHelper.CompletarUriHttp(uri) };
    }

    /// <summary>
    /// Guards for callers, because the base state throws InvalidOperationException for any action a
    /// subclass does not override.
    /// </summary>
    public bool PuedeIniciarLectura => estado is NoIniciado;
    public bool PuedeCancelarLectura => estado is Leyendo;

    public void RealizarLectura()
    {
      try
      {
        estado.RealizarLecturaWeb();
      }
      catch (Exception e)
      {
        // Errors thrown synchronously by the state show in an alert instead of propagating.
        DisplayAlert("Error", e.ToString(), "Aceptar");
      }
    }
    public void CancelarLectura() => estado.CancelarLectura();

    public void CambiarUrl(string url)
    {
      VistaNavegador.Source = new UrlWebViewSource { Url = url };
    }

    private async void Atras_ClickedAsync(object sender, EventArgs e)
    {
      // A running read stops first; the tap then goes back in the web history, or closes the popup
      // when there is none.
      if (PuedeCancelarLectura) CancelarLectura();
      if (VistaNavegador.CanGoBack) VistaNavegador.GoBack();
      else await PopupNavigation.Instance.PopAsync();
    }

    private void LeerCancelar_Clicked(object sender, EventArgs e)
    {
      try {
        // One button toggles: it starts a read when idle and cancels it otherwise.
        if (PuedeIniciarLectura) RealizarLectura();
        else CancelarLectura();
      } catch(Exception exc) {
        DisplayAlert("Error", exc.ToString(), "Cancelar");
      }
    }

    private void VistaNavegador_Navigating(object sender, WebNavigatingEventArgs e)
    {
      PanelCarga.IsVisible = true;
      if (PuedeCancelarLectura) CancelarLectura();
    }

    private void VistaNavegador_Navigated(object sender, WebNavigatedEventArgs e)
    {
      PanelCarga.IsVisible = false;
      LeerCancelar.IsEnabled = true;
      if (PuedeCancelarLectura) CancelarLectura();

      // Auto-read only when idle, on a URL containing "/maquinas/", with LecturaAutomatica on.
      if (PuedeIniciarLectura
        && VistaNavegador.Source is UrlWebViewSource webViewSource
        && webViewSource.Url.Contains("/maquinas/") 
        && Configuracion.LecturaAutomatica)
        RealizarLectura();
    }

    /// <summary>
    /// Base state keeps the page and rejects every action, so each subclass overrides only what it
    /// allows.
    /// </summary>
    protected abstract class EstadoLectura
    {
      protected PopupNavegadorWeb pagina;

      public EstadoLectura(PopupNavegadorWeb pagina)
      {
        this.pagina = pagina ?? throw new ArgumentNullException();
      }

      /// <summary>
      /// Common way back to idle, restoring the label and installing a fresh NoIniciado.
      /// </summary>
      protected void Reiniciar()
      {
        pagina.LeerCancelar.Text = "Leer";
        pagina.estado = new NoIniciado(pagina);
      }

      public virtual void RealizarLecturaTexto(string texto) => throw new InvalidOperationException();
      public virtual void RealizarLecturaWeb() => throw new InvalidOperationException();
      public virtual void CancelarLectura() => throw new InvalidOperationException();
    }

    protected class NoIniciado : EstadoLectura
    {
      public NoIniciado(PopupNavegadorWeb pagina) : base(pagina) { }

      /// <summary>
      /// The page switches to Leyendo before speaking, so the button can cancel. The continuation
      /// resets to idle when speech ends. It is skipped once the token is cancelled, because
      /// CancelarLectura has already reset the page. It runs on the captured synchronization
      /// context.
      /// </summary>
      public override void RealizarLecturaTexto(string texto)
      {
        CancellationTokenSource cancelador = new CancellationTokenSource();
        pagina.LeerCancelar.Text = "Para";
        pagina.estado = new Leyendo(pagina, cancelador);

        TextToSpeech.SpeakAsync(texto, cancelador.Token)
          .ContinueWith(
            (t) => Reiniciar(), 
            cancelador.Token, 
            TaskContinuationOptions.NotOnCanceled, 
            TaskScheduler.FromCurrentSynchronizationContext()
            );
      }

      public override async void RealizarLecturaWeb()
      {
        // Only machine pages can be read; other URLs just show a message.
        if (pagina.VistaNavegador.Source is UrlWebViewSource webViewSource &&
            webViewSource.Url is string url && url.Contains("/maquinas/"))
        {
          if (url.Split('/') is string[] tokens && tokens.Length > 1)
          {
            // The last path segment names the text file, e.g. ".../maquinas/pong.html" gives
            // "pong.txt". The reading counts from the download on, so a second tap or a new page
            // cancels it instead of starting another one.
            CancellationTokenSource cancelador = new CancellationTokenSource();
            pagina.LeerCancelar.Text = "Para";
            pagina.estado = new Leyendo(pagina, cancelador);
            // Replace changes every "html", so "html5.html" would become "txt5.txt".
            var descarga = await HttpManager.DescargarTexto("http://www.belnovik.example/museo/" + tokens[tokens.Length - 1].Replace("html", "txt"));
            // A cancel during the download, from a back tap, navigation or a second tap, has
            // already reset the page, so the result is dropped.
            if (cancelador.IsCancellationRequested) return;
            // This NoIniciado instance still speaks, replacing the current Leyendo with a new one
            // and a new token.
            if (descarga.EsExito) RealizarLecturaTexto(descarga.AsExito().Valor);
            else { Reiniciar(); await pagina.MostrarError("Error de red: " + descarga.AsFracaso().Causa); }
          } else {
            await pagina.MostrarError("Dirección URL mal formada. Vuelva a intentarlo en unos segundos.");
          }
        } else {
          await pagina.MostrarError("Dirección URL no encontrada o no es una máquina.");
        }
      }
    }

    protected class Leyendo : EstadoLectura
    {
      private readonly CancellationTokenSource cancelador;

      public Leyendo(PopupNavegadorWeb pagina, CancellationTokenSource cancelador) 
        : base(pagina) 
      {
        this.cancelador = cancelador ?? throw new ArgumentNullException();
      }

      public override void CancelarLectura()
      {
        // Cancelling also suppresses the speech continuation, so Reiniciar here is the only reset.
        cancelador.Cancel();
        Reiniciar();
      }
    }
  }
}
