/*
 * Tests the app's library calls against their results, with no screen involved. Resultado chooses
 * success or failure from a flag or a predicate. CatalogoMaquinas rejects null and repeated
 * machines. UriHelper completes missing https schemes. HttpManager downloads text over HTTP. The
 * download test writes files in several encodings to a temporary folder and serves them on port
 * 8766. It checks decoded text and failure causes, then stops the server in finally and confirms
 * that later downloads fail.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Bratania.Dotnet.Resultado;
using QRArcade.Modelo;
using QRArcade.Util;
using ServidorMuseo;
using Xunit;

#pragma warning disable CS0618 // the legacy downloads are still part of HttpManager

namespace QRArcade.Tests
{
    /// <summary>
    /// The library calls that need no screen: Bratania.Dotnet.Resultado, CatalogoMaquinas,
    /// UriHelper and HttpManager.
    /// </summary>
    public class BibliotecasTests
    {
        [Fact]
        public void Resultado_GetEligeExitoOFracasoYUnaCausaEnBlancoEsDesconocida()
        {
            Assert.True(Resultado.Get(true, "no se usa").EsExito);
            // A cause made only of whitespace is replaced by "Causa desconocida".
            Fracaso fracaso = Resultado.Get(false, "  ").AsFracaso();
            Assert.Equal("Causa desconocida", fracaso.Causa);
            // Casting a failure to a typed result keeps its cause.
            Assert.Equal("Causa desconocida", fracaso.Cast<int>().Causa);
            Assert.Null(Resultado.Get(false, "x").AsExito());

            // The value becomes a success when the predicate holds, here 5 > 0.
            Assert.Equal(5, Resultado<int>.Get(5, v => v > 0, "negativo").AsExito().Valor);
            Assert.Equal("negativo", Resultado<int>.Get(-5, v => v > 0, "negativo").AsFracaso().Causa);
            // With no predicate, even a valid value gives a failure carrying the given cause.
            Assert.Equal("sin regla", Resultado<int>.Get(5, null, "sin regla").AsFracaso().Causa);
            Assert.Equal(7, new Exito().Cast(7).Valor);
        }

        [Fact]
        public void CatalogoMaquinas_AnadirRechazaNuloYRepetidoSinDeshacerLoAnadido()
        {
            var catalogo = new CatalogoMaquinas();
            var tron = new Maquina("Tron", "tron_cabecera.jpg", "https://museo-arcade.example/es/maquinas/tron-39.html");

            Assert.Throws<ArgumentNullException>(() => catalogo.AddMaquina(null));
            catalogo.AddMaquina(tron);
            // Adding the same instance again throws, but the copy below is accepted because it is
            // a different object.
            Assert.Throws<InvalidOperationException>(() => catalogo.AddMaquina(tron));
            // Equal data in another instance is another machine.
            catalogo.AddMaquina(new Maquina(tron.Nombre, tron.Imagen, tron.Url));

            var galaga = new Maquina("Galaga", "galaga-cabecera.jpg", "");
            // Galaga is added before the repeated tron throws, and that addition is not undone.
            Assert.Throws<InvalidOperationException>(() => catalogo.AddMaquinas(galaga, tron));
            // The count of 3 is tron, its copy and galaga, so galaga sits at index 2.
            Assert.Equal(3, catalogo.NumeroMaquinas);
            Assert.Same(galaga, catalogo.ListaMaquinas[2]);
        }

        [Fact]
        public void CatalogoMaquinas_QuitarUnaMaquinaQueNoEstaEsUnError()
        {
            var tron = new Maquina("Tron", "tron_cabecera.jpg", "");
            var galaga = new Maquina("Galaga", "galaga-cabecera.jpg", "");
            var catalogo = new CatalogoMaquinas();
            catalogo.AddMaquinas(tron, galaga);

            // The first galaga is removed and the second one throws; the removal stays, leaving
            // only tron.
            Assert.Throws<InvalidOperationException>(() => catalogo.RemoveMaquinas(galaga, galaga));
            Assert.Same(tron, Assert.Single(catalogo.ListaMaquinas));
            Assert.Throws<ArgumentNullException>(() => catalogo.RemoveMaquina(null));
            catalogo.RemoveMaquinas(tron);
            Assert.True(catalogo.EsVacio);
        }

        [Theory]
        [InlineData("https://museo.example/a", "https://museo.example/a")]
        [InlineData("http://museo.example/a", "http://museo.example/a")]
        [InlineData("://museo.example/a", "https://museo.example/a")]
        [InlineData("//museo.example/a", "https://museo.example/a")]
        [InlineData("/museo.example/a", "https://museo.example/a")]
        [InlineData("museo.example/a", "https://museo.example/a")]
        public void UriHelper_CompletaSoloLoQueFaltaDeHttps(string uri, string esperada)
        {
            Assert.Equal(esperada, UriHelper.CompletarUriHttp(uri));
        }

        [Fact]
        public void UriHelper_RechazaUnaUriEnBlanco() =>
            Assert.Throws<ArgumentException>(() => UriHelper.CompletarUriHttp(" "));

        [Fact]
        public async Task HttpManager_DescargaTextosDetectandoLaCodificacionYDevuelveFracasos()
        {
            // The phone's runtime has the code pages; the platform stand-in registers them too.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string carpeta = Directory.CreateTempSubdirectory().FullName;
            const string texto = "Máquina recreativa ñ";
            // UTF-8 without a byte order mark, so the download must recognise it from the bytes
            // themselves.
            File.WriteAllBytes(Path.Combine(carpeta, "sin-bom.txt"), new UTF8Encoding(false).GetBytes(texto));
            // UTF-16 little-endian with its preamble written once by hand, then text appended
            // without a second mark.
            File.WriteAllBytes(Path.Combine(carpeta, "utf16.txt"), Encoding.Unicode.GetPreamble());
            File.AppendAllText(Path.Combine(carpeta, "utf16.txt"), texto, new UnicodeEncoding(false, false));
            // Code page 1252 needs the provider registered above, or GetEncoding throws.
            File.WriteAllBytes(Path.Combine(carpeta, "windows1252.txt"), Encoding.GetEncoding(1252).GetBytes(texto));
            File.WriteAllText(Path.Combine(carpeta, "ficha.html"), "<p>" + texto + "</p>");
            const string url = "http://127.0.0.1:8766/";
            var servidor = Servidor.Servir(carpeta, url);
            try {
                Assert.Equal(texto, (await HttpManager.DescargarTexto(url + "sin-bom.txt")).AsExito().Valor);
                // The byte order mark picks UTF-16; its character stays at the start of the text.
                Assert.EndsWith(texto, (await HttpManager.DescargarTexto(url + "utf16.txt")).AsExito().Valor);
                // Reading as Windows-1252 is explicit, so these bytes decode to the same text.
                Assert.Equal(texto, (await HttpManager.DescargarRecursoWindows1252(url + "windows1252.txt")).AsExito().Valor);
                Assert.Equal(texto, (await HttpManager.DescargarRecursoUtf8(url + "sin-bom.txt")).AsExito().Valor);
                // LimpiarHTMLBasico strips the <p> wrapper written to ficha.html.
                Assert.Equal(texto, HttpManager.LimpiarHTMLBasico((await HttpManager.DescargarTexto(url + "ficha.html")).AsExito().Valor));
                Assert.Equal("sin párrafos", HttpManager.LimpiarHTMLBasico("sin párrafos"));

                // An HTTP error becomes a failure whose cause is the status code followed by its
                // name.
                Assert.Equal("404 NotFound", (await HttpManager.DescargarTexto(url + "no-esta.txt")).AsFracaso().Causa);
                Assert.Equal("404 NotFound", (await HttpManager.DescargarRecursoUtf8(url + "no-esta.txt")).AsFracaso().Causa);
            } finally {
                // Stopping in finally frees port 8766 even when an assertion fails.
                servidor.Stop();
            }
            // Once the server is stopped, the download returns a failure instead of throwing.
            Assert.True((await HttpManager.DescargarTexto(url + "sin-bom.txt")).EsFracaso);
        }
    }
}
