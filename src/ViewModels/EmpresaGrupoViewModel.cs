/*
 * Declares a view model with an empty constructor, so everything it offers comes from
 * ViewModelBase.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;

using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;

using Fenroza.Views;

namespace Fenroza.ViewModels
{
    public class EmpresaGrupoViewModel : ViewModelBase
    {     
        public EmpresaGrupoViewModel()
        {
        }
    }
}
