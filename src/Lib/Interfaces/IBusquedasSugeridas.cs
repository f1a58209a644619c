/*
 * Contract with one awaitable method receiving a BusquedaSugerida to act on.
 */
using Fenroza.Lib.Model;
using System.Threading.Tasks;

namespace Fenroza.Lib.Interfaces
{
    public interface IBusquedasSugeridas
    {
        Task RealizarBusquedaSugerida(BusquedaSugerida busquedaSugerida);
    }
}
