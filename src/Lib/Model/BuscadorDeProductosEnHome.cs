/*
 * Holds the result of a home-screen product search: a "did you mean" flag, suggested searches and
 * the product answer.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class BuscadorDeProductosEnHome
    {
        public bool IsQuizasQuisisteBuscar { get; set; }
        public List<BusquedaSugerida> BusquedasSugeridas { get; set; }
        public RespuestaBuscadorDeProductos RespuestaBuscadorDeProductos { get; set; }

        /// <summary>
        /// Starts with an empty suggestion list so callers can add to it without a null check; the
        /// product answer stays null until set.
        /// </summary>
        public BuscadorDeProductosEnHome()
        {
            this.BusquedasSugeridas = new List<BusquedaSugerida>();
        }
    }
}
