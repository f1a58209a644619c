/*
 * Contract with one parameterless ActualizarLista method that returns nothing, for implementers.
 */
namespace Fenroza.Lib.Interfaces
{
    public interface IListaDeUsuariosConPermisos
    {
        void ActualizarLista();
    }
}
