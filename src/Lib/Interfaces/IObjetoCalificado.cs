/*
 * Contract with a write-only TipoDeCalificacionSeleccionada property, which callers can set but
 * never read.
 */
using Fenroza.Lib.Model;

namespace Fenroza.Lib.Interfaces
{
    public interface IObjetoCalificado
    {
        TipoDeCalificacion TipoDeCalificacionSeleccionada { set; }
    }
}
