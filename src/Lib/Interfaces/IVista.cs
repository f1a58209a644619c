/*
 * Contract with one parameterless, void ActualizarVista method for implementers to provide.
 */
namespace Fenroza.Lib.Interfaces
{
    public interface IVista
    {
        void ActualizarVista();
    }
}
