// Stand-in for Android and the Xamarin.Forms renderer: a phone in the terminal. Iniciar does what
// Forms.Init does; Ejecutar is the activity's life. The top page is printed as text, one line a
// visible view, and the user's touches are typed commands (README: "The phone in the terminal").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace PlataformaConsola
{
    public static class Plataforma
    {
        static HiloUI hilo;
        static readonly List<AlertArguments> alertas = new List<AlertArguments>();
        static readonly ConditionalWeakTable<WebView, Historial> historiales = new ConditionalWeakTable<WebView, Historial>();

        class Historial
        {
            public WebViewSource Fuente;
            public readonly List<string> Paginas = new List<string>();
            public int Indice = -1;
        }

        public static void Iniciar()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            hilo = new HiloUI();
            SynchronizationContext.SetSynchronizationContext(hilo);
            // Device.StartTimer, Device.OpenUri and ticker-based animation throw
            // NotSupportedException through these services, unlike on Android, where the services
            // that Forms.Init installs run them.
            Device.PlatformServices = new ServiciosPlataforma(hilo);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            MessagingCenter.Subscribe<Page, AlertArguments>(hilo, Page.AlertSignalName, (pagina, alerta) => alertas.Add(alerta));
        }

        /// <summary>
        /// Starts the app, then runs one typed command a line, each when the app is idle, until
        /// "salir" or the end of the input. The screen is printed after each command, and again
        /// whenever it changes on its own.
        /// </summary>
        public static void Ejecutar(Application app)
        {
            new Thread(() => {
                string linea;
                while ((linea = Console.ReadLine()) != null) hilo.Escribir(linea);
                hilo.Escribir(null);
            }) { IsBackground = true }.Start();

            app.SendStart();
            string ultima = null;
            bool trasOrden = true;
            while (true) {
                if (hilo.EjecutarPendiente()) continue;
                if (hilo.HandlersEnCurso && alertas.Count == 0) { hilo.EsperarTrabajo(); continue; }

                Page pagina = (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? app.MainPage;
                pagina.IsPlatformEnabled = true;
                if (Navegar(pagina)) continue;

                string pantalla = Pantalla(pagina);
                if (trasOrden || pantalla != ultima) Console.Write(ultima = pantalla);
                trasOrden = false;

                if (!hilo.EsperarLinea(out string orden)) continue;
                if (orden == null || orden.Trim() == "salir") return;
                Orden(app, pagina, orden.Trim());
                trasOrden = true;
            }
        }

        static void Orden(Application app, Page pagina, string orden)
        {
            string[] partes = orden.Split(new[] { ' ' }, 2);
            string resto = partes.Length > 1 ? partes[1] : "";
            List<Element> vistas = Visibles(pagina).ToList();
            switch (partes[0]) {
                case "tocar":
                    var boton = vistas.OfType<VisualElement>().FirstOrDefault(v => v.IsEnabled &&
                        (v is Button b && (b.StyleId == resto || b.Text == resto) || v is ImageButton && v.StyleId == resto));
                    if (boton == null) Console.WriteLine("No hay ningún botón activo " + resto);
                    else ((IButtonController)boton).SendClicked();
                    break;
                case "escribir":
                    string[] campo = resto.Split(new[] { ' ' }, 2);
                    var entrada = vistas.OfType<Entry>().FirstOrDefault(e => e.StyleId == campo[0]);
                    if (entrada == null) Console.WriteLine("No hay ningún campo " + campo[0]);
                    else entrada.Text = campo.Length > 1 ? campo[1] : "";
                    break;
                case "elegir":
                    var lista = vistas.OfType<ListView>().FirstOrDefault();
                    var filas = ((ITemplatedItemsView<Cell>)lista)?.TemplatedItems;
                    if (filas == null || !int.TryParse(resto, out int fila) || fila < 0 || fila >= filas.Count)
                        Console.WriteLine("No hay ninguna fila " + resto);
                    else lista.NotifyRowTapped(fila, filas[fila]);
                    break;
                case "si":
                case "no":
                    if (alertas.Count == 0) { Console.WriteLine("No hay ninguna alerta"); break; }
                    AlertArguments alerta = alertas[alertas.Count - 1];
                    alertas.RemoveAt(alertas.Count - 1);
                    alerta.SetResult(partes[0] == "si");
                    break;
                case "enlace":
                    var navegador = vistas.OfType<WebView>().FirstOrDefault();
                    if (navegador == null) Console.WriteLine("No hay ninguna página web");
                    else Navegar(navegador, resto, WebNavigationEvent.NewPage);
                    break;
                case "camara":
                    Camara.Delante = Codigo(resto, BarcodeFormat.QR_CODE, null);
                    break;
                case "dormir":
                    app.SendSleep();
                    break;
                case "despertar":
                    app.SendResume();
                    break;
                default:
                    Console.WriteLine("Orden desconocida: " + orden);
                    break;
            }
        }

        /// <summary>
        /// The visible elements under the page, in tree order.
        /// </summary>
        static IEnumerable<Element> Visibles(Element elemento)
        {
            if (elemento is VisualElement v && !v.IsVisible) yield break;
            yield return elemento;
            foreach (Element hijo in elemento.LogicalChildren)
                foreach (Element e in Visibles(hijo)) yield return e;
        }

        static string Pantalla(Page pagina)
        {
            var texto = new StringBuilder("== " + pagina.GetType().Name + " ==\n");
            foreach (Element e in Visibles(pagina)) Dibujar(e, "", texto);
            foreach (AlertArguments a in alertas)
                texto.Append("alerta: " + a.Title + ": " + a.Message + (a.Accept != null ? " [" + a.Accept + "]" : "") + " [" + a.Cancel + "]\n");
            return texto.ToString();
        }

        static void Dibujar(Element e, string sangria, StringBuilder texto)
        {
            if (e is Layout || e is Page) return;
            string linea = sangria + (e.StyleId ?? e.GetType().Name);
            switch (e) {
                case Button b: linea += ": " + b.Text + (b.IsEnabled ? "" : " (desactivado)"); break;
                case ImageButton ib: linea += ": " + Asset(ib.Source) + (ib.IsEnabled ? "" : " (desactivado)"); break;
                case ZXingBarcodeImageView qr:
                    linea += ": " + qr.BarcodeValue + " (" + qr.WidthRequest + "x" + qr.HeightRequest + ")";
                    if (string.IsNullOrEmpty(qr.BarcodeValue)) break;
                    BitMatrix modulos = Codigo(qr.BarcodeValue, qr.BarcodeFormat, qr.BarcodeOptions);
                    for (int y = 0; y < modulos.Height; y++) {
                        linea += "\n" + sangria;
                        for (int x = 0; x < modulos.Width; x++) linea += modulos[x, y] ? "██" : "  ";
                    }
                    break;
                case Image i: linea += ": " + Asset(i.Source); break;
                case Label l: linea += ": " + l.Text; break;
                case Entry en: linea += ": " + en.Text; break;
                case WebView w: linea += ": " + (historiales.TryGetValue(w, out Historial h) ? h.Paginas[h.Indice] : ""); break;
                case ListView lista:
                    var filas = ((ITemplatedItemsView<Cell>)lista).TemplatedItems;
                    texto.Append(linea + "\n");
                    for (int n = 0; n < filas.Count; n++)
                        if (filas[n] is ViewCell celda)
                            foreach (Element hijo in Visibles(celda.View)) Dibujar(hijo, sangria + "  " + n + ". ", texto);
                    return;
            }
            texto.Append(linea + "\n");
        }

        /// <summary>
        /// The asset that an image source opens, as the image renderer would load it.
        /// </summary>
        static string Asset(ImageSource fuente)
        {
            if (!(fuente is StreamImageSource flujo)) return fuente?.ToString() ?? "";
            try {
                using (Stream s = flujo.Stream(CancellationToken.None).Result)
                    return s is FileStream f ? Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Assets"), f.Name) : "(imagen)";
            } catch (Exception ex) {
                return "(sin imagen: " + ex.GetBaseException().Message + ")";
            }
        }

        /// <summary>
        /// The code's modules as ZXing.Net encodes the value, at the code's own size.
        /// </summary>
        static BitMatrix Codigo(string valor, BarcodeFormat formato, EncodingOptions opciones) =>
            new MultiFormatWriter().encode(valor, formato, 0, 0, opciones?.Hints);

        /// <summary>
        /// Navigates each web view of the page whose source the app has set since it was last seen;
        /// true when one did.
        /// </summary>
        static bool Navegar(Page pagina)
        {
            foreach (WebView w in Visibles(pagina).OfType<WebView>()) {
                if (w.Source != HistorialDe(w).Fuente && w.Source is UrlWebViewSource fuente) {
                    Navegar(w, fuente.Url, WebNavigationEvent.NewPage);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The web view's history, kept from the first time it is shown; going back is a page load.
        /// </summary>
        static Historial HistorialDe(WebView w) => historiales.GetValue(w, vista => {
            var h = new Historial();
            ((IWebViewController)vista).GoBackRequested += (s, e) => hilo.Post(_ => {
                if (h.Indice > 0) Navegar(vista, h.Paginas[h.Indice - 1], WebNavigationEvent.Back);
            }, null);
            return h;
        });

        /// <summary>
        /// What the renderer does for a page load: Navigating, the history, the source the page ends
        /// at, CanGoBack, then Navigated. Nothing is downloaded.
        /// </summary>
        static void Navegar(WebView w, string url, WebNavigationEvent evento)
        {
            var controlador = (IWebViewController)w;
            Historial h = HistorialDe(w);
            // A Navigating handler that sets Cancel does not stop the load here, unlike the
            // Android renderer, which cancels the navigation; the history and Source change
            // regardless.
            controlador.SendNavigating(new WebNavigatingEventArgs(evento, w.Source, url));
            if (evento == WebNavigationEvent.Back) h.Indice--;
            else {
                h.Paginas.RemoveRange(h.Indice + 1, h.Paginas.Count - h.Indice - 1);
                h.Paginas.Add(url);
                h.Indice++;
            }
            w.Source = h.Fuente = new UrlWebViewSource { Url = url };
            controlador.CanGoBack = h.Indice > 0;
            controlador.SendNavigated(new WebNavigatedEventArgs(evento, w.Source, url, WebNavigationResult.Success));
        }
    }
}
