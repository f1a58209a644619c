/*
 * Awaitable contract: AceptarDatos receives a DatosDelComprador, while CancelarDatos takes no
 * arguments.
 */
using Fenroza.Lib.Model;
using System.Threading.Tasks;

namespace Fenroza.Lib.Interfaces
{
    public interface IDatosDelComprador
    {
        Task AceptarDatos(DatosDelComprador datosDelComprador);
        Task CancelarDatos();
    }
}
