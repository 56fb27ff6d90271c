/*
 * Holds three dictionaries of image sources, keyed by name for logos and icons and by Maquina for
 * machines. They start empty, and since the properties have no setters, callers fill the same
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using QRArcade.Modelo;
using Xamarin.Forms;

namespace QRArcade.Vista.Util
{
    public class PoolImagenes
    {
        public Dictionary<String, ImageSource> Logos { get; }
        public Dictionary<String, ImageSource> Iconos { get; }
        public Dictionary<Maquina, ImageSource> Maquinas { get; }

        public PoolImagenes() {
            Logos = new Dictionary<string, ImageSource>();
            Iconos = new Dictionary<string, ImageSource>();
            Maquinas = new Dictionary<Maquina, ImageSource>();
        }
    }
}
