// Stand-in for the phone's UI thread and the platform services that Forms.Init installs on Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PlataformaConsola
{
    /// <summary>
    /// The UI thread's queue. It counts the async void handlers still running, so the phone knows
    /// when the app is idle, and it holds the lines the user types until then.
    /// </summary>
    class HiloUI : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> cola = new Queue<(SendOrPostCallback, object)>();
        readonly Queue<string> lineas = new Queue<string>();
        bool finEntrada;
        int operaciones;

        public Thread Hilo { get; } = Thread.CurrentThread;

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref operaciones);
        public override void OperationCompleted() => Interlocked.Decrement(ref operaciones);
        public bool HandlersEnCurso => Volatile.Read(ref operaciones) > 0;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (cola) { cola.Enqueue((d, state)); Monitor.PulseAll(cola); }
        }

        /// <summary>
        /// A typed line, or null when the input has ended.
        /// </summary>
        public void Escribir(string linea)
        {
            lock (cola) { if (linea == null) finEntrada = true; else lineas.Enqueue(linea); Monitor.PulseAll(cola); }
        }

        /// <summary>
        /// Runs one queued work item; false when there is none.
        /// </summary>
        public bool EjecutarPendiente()
        {
            (SendOrPostCallback d, object state) trabajo;
            lock (cola) {
                if (cola.Count == 0) return false;
                trabajo = cola.Dequeue();
            }
            trabajo.d(trabajo.state);
            return true;
        }

        /// <summary>
        /// Waits for work while a handler is still running (it may finish on another thread too).
        /// </summary>
        public void EsperarTrabajo()
        {
            lock (cola) if (cola.Count == 0) Monitor.Wait(cola, 50);
        }

        /// <summary>
        /// Waits for a typed line or for work, whichever comes first: false when work came; the line
        /// is null when the input has ended.
        /// </summary>
        public bool EsperarLinea(out string linea)
        {
            linea = null;
            lock (cola) {
                while (cola.Count == 0 && lineas.Count == 0 && !finEntrada) Monitor.Wait(cola);
                if (cola.Count > 0) return false;
                if (lineas.Count > 0) linea = lineas.Dequeue();
                return true;
            }
        }
    }

    /// <summary>
    /// What Forms.Init gives Xamarin.Forms on the phone; only what the app reaches works.
    /// </summary>
    class ServiciosPlataforma : IPlatformServices
    {
        readonly HiloUI hilo;
        public ServiciosPlataforma(HiloUI hilo) => this.hilo = hilo;

        public bool IsInvokeRequired => Thread.CurrentThread != hilo.Hilo;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => hilo.Post(_ => action(), null);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public Color GetNamedColor(string name) => Color.Default;
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        // Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            new double[] { 14, 10, 12, 16, 20, 14, 22, 24, 18, 12 }[(int)size];

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }

    class RecursosSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
