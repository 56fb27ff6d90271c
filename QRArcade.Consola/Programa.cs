using PlataformaConsola;
using QRArcade.Android.Util;
using QRArcade.Util;
using Xamarin.Forms;

namespace QRArcade.Consola
{
    /// <summary>
    /// The start: what the Android activity does, on the phone stand-in.
    /// </summary>
    public static class Programa
    {
        public static void Main()
        {
            Plataforma.Iniciar();
            DependencyService.Register<IManejadorAssets, ManejadorAssetsAndroid>();
            Plataforma.Ejecutar(new App());
        }
    }
}
