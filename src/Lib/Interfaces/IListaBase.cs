/*
 * Contract with a parameterless RefrescarLista and an EliminarItem method accepting any object.
 */
namespace Fenroza.Lib.Interfaces
{
    public interface IListaBase
    {
        void RefrescarLista();
        void EliminarItem(object item);
    }
}
