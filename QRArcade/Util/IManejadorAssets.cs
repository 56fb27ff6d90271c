using System.IO;

namespace QRArcade.Util
{
    /// <summary>
    /// Interfaz que permite leer los assets sin saber a que sistema operativo corresponde
    /// </summary>
    public interface IManejadorAssets
    {
        /// <summary>
        /// Each property gives a stream for one asset, which lets shared code load images without
        /// knowing the platform.
        /// </summary>
        Stream LogoFondoBlanco { get; }
        Stream LogoLetrasNegras { get; }
        Stream LogoFondoNegro { get; }
        Stream LogoLetrasBlancas { get; }

        Stream IconoMaquinaArcade { get; }
        Stream IconoCodigoQR { get; }

        Stream IconoOrejaBlancoNegro { get; }
        Stream IconoOrejaColor { get; }
        Stream IconoOyenteBlancoNegro { get; }
        Stream IconoOyenteColor { get; }

        /// <summary>
        /// Returns the stream for a machine's image, looked up by the given name. Each platform
        /// supplies its own implementation.
        /// </summary>
        Stream Maquina(string nombre);
    }
}
