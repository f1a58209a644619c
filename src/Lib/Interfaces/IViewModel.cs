/*
 * Contract exposing an INavigation through GetNavigation and a parameterless ReloadVista callback.
 */
using Fenroza.Lib.WebServices;
using Xamarin.Forms;

namespace Fenroza.Lib.Interfaces
{
    public interface IViewModel
    {
        INavigation GetNavigation();
        void ReloadVista();
    }
}
