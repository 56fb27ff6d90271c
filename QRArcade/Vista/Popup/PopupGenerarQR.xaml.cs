/*
 * Shows a popup that, when the generate handler runs, turns the text of UriDestino into a square
 * QR code inside the CodigoQR layout, sized from that layout's dimensions.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;

namespace QRArcade.Vista.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupGenerarQR : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PopupGenerarQR()
        {
            InitializeComponent();
        }
        private void GenerarQR_Clicked(object sender, EventArgs e)
        {
            //Sacar altura y anchura de view, la más grande, no debe de ser 0 y si no asignar 100.
            double anchura = (this.CodigoQR.Width > 0 ? this.CodigoQR.Width : (CodigoQR.WidthRequest > 0 ? CodigoQR.WidthRequest : 100));
            // Unset requests are -1, so a layout with Height 0 and HeightRequest -1 falls back to
            // 100.
            double altura = (this.CodigoQR.Height > 0 ? this.CodigoQR.Height : (CodigoQR.HeightRequest > 0 ? CodigoQR.HeightRequest : 100));
            // The cast truncates the larger side: anchura 250.7 and altura 180 give dimension 250.
            int dimension = (int)(anchura > altura ? anchura : altura);

            // Clearing first replaces the previous code, so repeated clicks do not stack several
            // QR images.
            this.CodigoQR.Children.Clear();
            StackLayout view = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new ZXingBarcodeImageView
                    {
                    BarcodeFormat =  BarcodeFormat.QR_CODE,
                    BarcodeValue = UriDestino.Text,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BarcodeOptions =
                      new QrCodeEncodingOptions
                      {
                        Width = dimension,
                        Height = dimension,
                      },
                    WidthRequest=dimension,
                    HeightRequest=dimension
                    }
                }
            };
            this.CodigoQR.Children.Add(view);
        }
    }
}
