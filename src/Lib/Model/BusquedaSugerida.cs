/*
 * Holds one suggested search entry: the text, an optional product code, a price, Generico text and
 * four kinds of flags.
 */
namespace Fenroza.Lib.Model
{
    public class BusquedaSugerida
    {
        public string Busqueda { get; set; }
        public string CodigoProducto { get; set; }
        public decimal Precio { get; set; }
        public string Generico { get; set; }
        /// <summary>
        /// Nothing here keeps the four Is flags exclusive, so any combination can be set at once.
        /// </summary>
        public bool IsHistorySugerido { get; set; }
        public bool IsBusquedaSugerida { get; set; }
        public bool IsHashtagSugerido { get; set; }
        public bool IsCorrecionSugerida { get; set; }
    }
}
