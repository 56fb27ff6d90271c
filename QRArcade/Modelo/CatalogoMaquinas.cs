/*
 * Keeps a list of Maquina objects with no nulls and no repeats. The single add and remove methods
 * enforce these rules by throwing. The batch and params overloads only loop over them in order, so
 * a failure partway through leaves the earlier items applied. Repeats are found through
 * List.Contains, and because Maquina defines no equality of its own, two objects count as the same
 * only if they are the same instance.
 */
using System;
using System.Collections.Generic;

namespace QRArcade.Modelo
{
    /// <summary>
    /// Catálogo de máquinas disponibles en la app
    /// </summary>
    public class CatalogoMaquinas
    {

        /// <summary>
        /// Insertion order is kept, and ListaMaquinas shows the machines in that order.
        /// </summary>
        private readonly List<Maquina> maquinas;

        public CatalogoMaquinas()
        {
            this.maquinas = new List<Maquina>();
        }

        /// <summary>
        /// Lista de máquinas actuales
        /// </summary>
        public List<Maquina> ListaMaquinas { get => maquinas;  }

        public bool EsVacio { get => maquinas.Count == 0; }

        public int NumeroMaquinas { get => maquinas.Count; }

        /// <summary>
        /// Añade una máquina al catalogo
        /// </summary>
        /// <param name="maquina"></param>
        public void AddMaquina(Maquina maquina) {
            if (maquina == null) {
                throw new ArgumentNullException();
            }

            // A repeat throws rather than being ignored.
            if (maquinas.Contains(maquina)) {
                throw new InvalidOperationException();
            }

            maquinas.Add(maquina);
        }

        /// <summary>
        /// Añadir máquinas al catálogo
        /// </summary>
        /// <param name="maquinas"></param>
        public void AddMaquinas(IEnumerable<Maquina> maquinas) {

            if (maquinas == null) {
                throw new ArgumentNullException();
            }

            // Example: passing [a, b, a] adds a and b, then throws on the second a, and a and b
            // stay in the catalog.
            foreach (Maquina m in maquinas) {
                AddMaquina(m);
            }
        }

        public void AddMaquinas(params Maquina[] maquinas) {
            // The cast picks the IEnumerable overload; without it the call would bind to this same
            // method and recurse without end.
            this.AddMaquinas((IEnumerable<Maquina>)maquinas);
        }


        /// <summary>
        /// Eliminar una máquina del catálogo
        /// </summary>
        /// <param name="maquina"></param>
        public void RemoveMaquina(Maquina maquina) {
            if (maquina == null) {
                throw new ArgumentNullException();
            }

            // A machine that is not in the catalog throws here, while List.Remove alone would just
            // return false.
            if (!maquinas.Contains(maquina)) {
                throw new InvalidOperationException();
            }

            maquinas.Remove(maquina);
        }

        public void RemoveMaquinas(IEnumerable<Maquina> maquinas) {

            if (maquinas == null) {
                throw new ArgumentNullException();
            }

            // Each item is checked when it is reached, so one that is absent stops the loop after
            // the earlier removals are done.
            foreach (Maquina m in maquinas) {
                RemoveMaquina(m);
            }
        }

        public void RemoveMaquinas(params Maquina[] maquinas) {
            this.RemoveMaquinas((IEnumerable<Maquina>)maquinas);
        }
    }
}
