/*
 * Menu row for closing the session; apart from setting the same itemMenu the base constructor
 * already set, it behaves like MenuDelUsuarioItemViewModel.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class MenuDelUsuarioItemCerrarSesionViewModel : MenuDelUsuarioItemViewModel
    {
        public MenuDelUsuarioItemCerrarSesionViewModel(ItemMenu itemMenu) : base(itemMenu) 
        {
            this.itemMenu = itemMenu;
        }
    }
}
