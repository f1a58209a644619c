/*
 * Contract with one awaitable, parameterless RedibujarCarrito method returning a Task.
 */
using System.Threading.Tasks;

namespace Fenroza.Lib.Interfaces
{
    public interface ICarritoDeCompra
    {
        Task RedibujarCarrito();
    }
}
