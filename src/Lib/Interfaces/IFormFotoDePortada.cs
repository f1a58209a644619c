/*
 * Contract exposing an INavigation, int GetEmpresaGrupoId and GetApiKeyId, two string name
 * getters, and a parameterless ActualizarListaDeFotosDePortada callback.
 */
using Xamarin.Forms;

namespace Fenroza.Lib.Interfaces
{
    public interface IFormFotoDePortada
    {
        INavigation getINavigation();
        int GetEmpresaGrupoId();
        int GetApiKeyId();
        string GetEmpresGrupoNombre();
        string GetApiKeyNombre();
        void ActualizarListaDeFotosDePortada();
    }
}
