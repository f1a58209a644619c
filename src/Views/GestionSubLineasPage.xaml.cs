/*
 * Page listing the sub-lines of a line. Its view model receives the page itself as IViewModel.
 * ReloadVista rebuilds the subLineas layout with one GestionSubLineaView per sub-line, all sharing
 * that view model.
 */
using Rg.Plugins.Popup.Extensions;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionSubLineasPage : ContentPage, IViewModel
    {
        public GestionSubLineasPage(Linea Linea)
        {
            BindingContext = new GestionSubLineasViewModel(this, Linea);
            InitializeComponent();
            ReloadVista();
        }

        public INavigation GetNavigation()
        {
            return base.Navigation;
        }

        #region Método para la recarga y cambios en la vista que no pueden ser controlados con propiedades binding en la ViewModel

        /// <summary>
        /// Clearing before adding keeps repeated reloads from duplicating rows, and the rows show
        /// vm.SubLineas only as it is at call time.
        /// </summary>
        public void ReloadVista()
        {
            var vm = BindingContext as GestionSubLineasViewModel;

            subLineas.Children.Clear();
            foreach (SubLinea SubLinea in vm.SubLineas)
            {
                subLineas.Children.Add(new GestionSubLineaView(vm, SubLinea));
            }
        }
        #endregion
    }
}
