/*
 * Contract exposing a read-only INavigation and a parameterless, void ActualizarVista callback.
 */
using Xamarin.Forms;

namespace Fenroza.Lib.Interfaces
{
    public interface IHastagDelProducto
    {
        INavigation Navigation { get; }
        void ActualizarVista();
    }
}
