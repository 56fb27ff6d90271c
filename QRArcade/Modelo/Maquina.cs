/*
 * Holds a machine's name, image and URL, which are fixed at construction and read-only afterwards;
 * a null for any of them throws ArgumentNullException.
 */
using System;

namespace QRArcade.Modelo
{
    public class Maquina
    {
        public string Nombre { get; }
        public string Imagen { get; }
        public string Url { get; }

        public Maquina(string nombre, string imagen, string url) {
            Nombre = nombre ?? throw new ArgumentNullException();
            Imagen = imagen ?? throw new ArgumentNullException();
            Url = url ?? throw new ArgumentNullException();
        }
    }
}
