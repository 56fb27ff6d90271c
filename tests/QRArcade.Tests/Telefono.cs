using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using ServidorMuseo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QRArcade.Tests
{
    /// <summary>
    /// The app as the README starts it: the start program with http_proxy pointing at the museum
    /// server stand-in, driven by typed commands, its screen read from what it prints.
    /// </summary>
    sealed class Telefono : IDisposable
    {
        static readonly System.Net.HttpListener servidor = Servidor.Servir(AppContext.BaseDirectory, "http://*:8765/");

        readonly Process proceso;
        readonly StringBuilder salida = new StringBuilder();

        public Telefono()
        {
            var inicio = new ProcessStartInfo("dotnet", "QRArcade.Consola.dll") {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            GC.KeepAlive(servidor);
            inicio.Environment["http_proxy"] = "http://127.0.0.1:8765";
            proceso = Process.Start(inicio);
            proceso.OutputDataReceived += (s, e) => { lock (salida) salida.AppendLine(e.Data); };
            proceso.BeginOutputReadLine();
        }

        public Telefono Escribir(params string[] ordenes)
        {
            foreach (string orden in ordenes) proceso.StandardInput.WriteLine(orden);
            return this;
        }

        /// <summary>
        /// Waits until the screen has shown the texts, one after another.
        /// </summary>
        public Telefono Esperar(params string[] textos)
        {
            var reloj = Stopwatch.StartNew();
            while (Posicion(Texto, textos) < 0 && reloj.Elapsed < TimeSpan.FromSeconds(30)) Thread.Sleep(50);
            return this;
        }

        /// <summary>
        /// Types "salir" and returns all that the app printed.
        /// </summary>
        public string Salir()
        {
            Escribir("salir");
            Assert.True(proceso.WaitForExit(30000), "the app did not end");
            proceso.WaitForExit(); // without a timeout it also waits for the last output lines
            return Texto;
        }

        string Texto { get { lock (salida) return salida.ToString(); } }

        /// <summary>
        /// Where the last of the texts ends when they stand one after another in salida; -1 if not.
        /// </summary>
        public static int Posicion(string salida, params string[] textos)
        {
            int desde = 0;
            foreach (string texto in textos) {
                int i = salida.IndexOf(texto, desde, StringComparison.Ordinal);
                if (i < 0) return -1;
                desde = i + texto.Length;
            }
            return desde;
        }

        public static void EnOrden(string salida, params string[] textos) =>
            Assert.True(Posicion(salida, textos) >= 0, "Expected in this order: " + string.Join(" | ", textos) + "\n" + salida);

        public void Dispose()
        {
            if (!proceso.HasExited) proceso.Kill();
            proceso.Dispose();
        }
    }
}
