/*
 * Contract giving callers an INavigation and a parameterless, void ReloadSucursales callback.
 */
using Xamarin.Forms;

namespace Fenroza.Lib.Interfaces
{
    public interface IEmpresaRegistroGrupo
    {
        INavigation GetNavigation();
        void ReloadSucursales();
    }
}
