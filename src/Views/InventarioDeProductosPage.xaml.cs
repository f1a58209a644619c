/*
 * Shows a product inventory page whose view model is built from the page itself and
 * WebService.Empresa, and rebuilds the product rows from that view model whenever ReloadVista is
 * called.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventarioDeProductosPage : ContentPage, IViewModel
    {
        public InventarioDeProductosPage()
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as soon as they load.
            BindingContext = new InventarioDeProductosViewModel(this, WebService.Empresa);
            InitializeComponent();
        }

        public INavigation GetNavigation()
        {
            return Navigation;
        }

        public void ReloadVista()
        {
            InventarioDeProductosViewModel inventarioDeProductosViewModel = BindingContext as InventarioDeProductosViewModel;
            // Clearing first keeps repeated reloads from duplicating rows. Each product gets one
            // InventarioProductoView, and every row shares the same view model.
            productos.Children.Clear();
            foreach (InventarioProducto inventarioProducto in inventarioDeProductosViewModel.InventarioDeProductos)
            {
                productos.Children.Add(new InventarioProductoView(inventarioDeProductosViewModel ,inventarioProducto));
            }
        }
    }
}
