/*
 * Builds, on first access, one list that pairs each machine in the controller's catalog with an
 * image source read through the platform asset handler. The list is filled once in the private
 * constructor, so later changes to the catalog are not reflected.
 */
using System.Collections.Generic;
using QRArcade.Control;
using QRArcade.Modelo;
using QRArcade.Util;
using Xamarin.Forms;

namespace QRArcade.Vista.Util
{
    public class PoolMaquinasVista
    {
        private PoolMaquinasVista()
        {
            MaquinasVista = ObtenerMaquinasVista();
        }

        private List<MaquinaVista> ObtenerMaquinasVista()
        {
            var manejadorAssets = DependencyService.Get<IManejadorAssets>();
            List<MaquinaVista> lista = new List<MaquinaVista>();

            ImageSource ObtenerFuente(Maquina maquina)
            {
                // The delegate opens the asset stream each time the image is loaded, not while the
                // list is being built.
                return ImageSource.FromStream(() => manejadorAssets.Maquina(maquina.Imagen));
            }

            foreach (Maquina maquina in Controlador.InstanciaUnica.CatalogoMaquinas.ListaMaquinas)
            {
                

                lista.Add(new MaquinaVista(maquina, ObtenerFuente(maquina)));
            }

            return lista;


        }

        private static PoolMaquinasVista instanciaUnica;
        public static PoolMaquinasVista InstanciaUnica
        {
            get
            {
                if(instanciaUnica == null)
                {
                    instanciaUnica = new PoolMaquinasVista();
                }

                return instanciaUnica;
            }
        }

        /// <summary>
        /// Get-only and assigned once, so all callers share the same list instance.
        /// </summary>
        public List<MaquinaVista> MaquinasVista { get; }
    }
}
