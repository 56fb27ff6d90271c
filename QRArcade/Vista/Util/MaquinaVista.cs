/*
 * Pairs a Maquina with the image shown for it; the constructor rejects null for either, so both
 * properties are always set.
 */
using System;
using QRArcade.Modelo;
using Xamarin.Forms;

namespace QRArcade.Vista.Util
{
    public class MaquinaVista
    {
        public Maquina Maquina { get; }
        public ImageSource Fuente { get; }

        public MaquinaVista(Maquina maquina, ImageSource fuente) {
            Maquina = maquina ?? throw new ArgumentNullException();
            Fuente = fuente ?? throw new ArgumentNullException();
        }
    }
}
