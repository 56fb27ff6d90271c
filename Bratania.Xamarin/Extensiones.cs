using System.Threading.Tasks;
using Xamarin.Forms;

namespace Bratania.Xamarin.Extensiones
{
    public static class ExtensionesPagina
    {
        /// <summary>
        /// Shows an "Error" alert with the message; completes when the user closes it.
        /// </summary>
        public static Task MostrarError(this Page pagina, string mensaje) => pagina.DisplayAlert("Error", mensaje, "Aceptar");
    }
}
