// Stand-in for the museum's text server (http://www.belnovik.example/museo/<page>.txt), which can't be
// reached from here: it serves the files under its folder by the request's path, 404 when absent.
// It answers proxy requests for any host, so the app reaches it with http_proxy=http://127.0.0.1:8765.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ServidorMuseo
{
    public static class Servidor
    {
        public static void Main()
        {
            Servir(AppContext.BaseDirectory, "http://*:8765/");
            Console.WriteLine("Servidor del museo en el puerto 8765");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Serves the files under carpeta at prefijo until the listener is stopped.
        /// </summary>
        public static HttpListener Servir(string carpeta, string prefijo)
        {
            var escucha = new HttpListener();
            escucha.Prefixes.Add(prefijo);
            escucha.Start();
            Task.Run(async () => {
                while (escucha.IsListening) {
                    HttpListenerContext contexto;
                    try { contexto = await escucha.GetContextAsync(); } catch (Exception) { return; }
                    string ruta = Path.Combine(carpeta, Uri.UnescapeDataString(contexto.Request.Url.AbsolutePath).TrimStart('/'));
                    if (File.Exists(ruta)) {
                        byte[] contenido = File.ReadAllBytes(ruta);
                        contexto.Response.ContentType = "text/plain";
                        contexto.Response.OutputStream.Write(contenido, 0, contenido.Length);
                    } else {
                        contexto.Response.StatusCode = 404;
                    }
                    contexto.Response.Close();
                }
            });
            return escucha;
        }
    }
}
