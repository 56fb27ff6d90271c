/*
 * Opens images bundled in the Android app's assets as streams: logos, icons and per-machine
 * pictures, all through one helper that resolves paths relative to the assets root.
 */
using System.IO;
using Android.App;
using QRArcade.Util;

namespace QRArcade.Android.Util
{
    public class ManejadorAssetsAndroid : IManejadorAssets
    {
        /// <summary>
        /// Every property read calls this again, so each read opens a new stream that the caller
        /// must dispose.
        /// </summary>
        Stream ObtenerAsset(string nombreRelativo) =>
            Application.Context.Assets.Open(nombreRelativo);

        public Stream LogoFondoBlanco => ObtenerAsset("Logos/Logo Museo Arcade - Fondo Blanco.png");
        public Stream LogoLetrasNegras => ObtenerAsset("Logos/Logo Museo Arcade - Letras Negras.png");
        public Stream LogoFondoNegro => ObtenerAsset("Logos/Logo Museo Arcade - Fondo Negro.png");
        public Stream LogoLetrasBlancas => ObtenerAsset("Logos/Logo Museo Arcade - Letras Blancas.png");
        public Stream IconoMaquinaArcade => ObtenerAsset("Iconos/arcade2.png");
        public Stream IconoCodigoQR => ObtenerAsset("Iconos/QR_icon.png");
        public Stream IconoOrejaBlancoNegro => ObtenerAsset("Iconos/oreja-negra.png");
        public Stream IconoOrejaColor => ObtenerAsset("Iconos/oreja-color.png");
        public Stream IconoOyenteBlancoNegro => ObtenerAsset("Iconos/oyente-bn.png");
        public Stream IconoOyenteColor => ObtenerAsset("Iconos/oyente-color.png");

        /// <summary>
        /// The name is appended unchanged, so it must include the extension: "pacman.png" opens
        /// "Maquinas/pacman.png".
        /// </summary>
        public Stream Maquina(string nombre) => ObtenerAsset("Maquinas/" + nombre);
    }
}
