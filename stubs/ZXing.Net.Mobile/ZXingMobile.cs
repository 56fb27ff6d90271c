// Stand-in for ZXing.Net.Mobile, which NuGet does not serve here: the phone's camera scanner and the
// Forms barcode view, with only the members the app calls. Reading and encoding are ZXing.Net's.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }

    /// <summary>
    /// The phone's camera: the code held in front of it, as its black (true) and white modules.
    /// </summary>
    public static class Camara
    {
        public static BitMatrix Delante { get; set; }
    }

    public class MobileBarcodeScanner
    {
        /// <summary>
        /// Reads the code in front of the camera once; null when there is none, as when the user
        /// cancels the scan.
        /// </summary>
        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            BitMatrix codigo = Camara.Delante;
            Camara.Delante = null;
            if (codigo == null) return Task.FromResult<Result>(null);

            // The camera's picture: four pixels a module, black 0 and white 255.
            const int escala = 4;
            int ancho = codigo.Width * escala, alto = codigo.Height * escala;
            byte[] pixeles = new byte[ancho * alto];
            for (int y = 0; y < alto; y++)
                for (int x = 0; x < ancho; x++)
                    pixeles[y * ancho + x] = codigo[x / escala, y / escala] ? (byte)0 : (byte)255;

            var lector = new BarcodeReaderGeneric();
            lector.Options.PossibleFormats = options?.PossibleFormats;
            return Task.FromResult(lector.Decode(new RGBLuminanceSource(pixeles, ancho, alto, RGBLuminanceSource.BitmapFormat.Gray8)));
        }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// An image of a barcode; the platform draws it from these values.
    /// </summary>
    public class ZXingBarcodeImageView : Image
    {
        public BarcodeFormat BarcodeFormat { get; set; }
        public string BarcodeValue { get; set; }
        public EncodingOptions BarcodeOptions { get; set; }
    }
}
