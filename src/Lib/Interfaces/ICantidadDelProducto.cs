/*
 * Contract with read-only NombreDelProducto, decimal PrecioUnitarioDelProducto and
 * TipoMonedaSimbolo, plus an awaitable method taking a decimal quantity.
 */
using System.Threading.Tasks;

namespace Fenroza.Lib.Interfaces
{
    public interface ICantidadDelProducto
    {
        string NombreDelProducto { get; }
        decimal PrecioUnitarioDelProducto { get; }
        string TipoMonedaSimbolo { get; }
        Task EstablecerCantidadDeLaCompraDelProducto(decimal cantidad);
    }
}
