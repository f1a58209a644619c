/*
 * Contract with one awaitable method receiving a TipoDeCalificacion value to select.
 */
using Fenroza.Lib.Model;
using System.Threading.Tasks;

namespace Fenroza.Lib.Interfaces
{
    public interface ICalificacion
    {
        Task SeleccionarCalificacionAsync(TipoDeCalificacion tipoDeCalifacion);
    }
}
