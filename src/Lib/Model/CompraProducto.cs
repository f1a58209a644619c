/*
 * Purchase line that is read-only outside this assembly; Cantidad is an int here.
 */
namespace Fenroza.Lib.Model
{
    public class CompraProducto
    {
        public int ProductoId { get; internal set; }
        public decimal PrecioUnitarioSinIva { get; internal set; }
        public int Cantidad { get; internal set; }
    }
}
