/*
 * Content view whose XAML binds to a ProductoEnSucursalViewModel built from the given
 * ProductoBuscadoSucursal and ProductoBuscadoViewModel.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoEnSucursalView : ContentView
    {
        public ProductoEnSucursalView(ProductoBuscadoSucursal productoBuscadoSucursal, ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            // The view model gets this view's Navigation, and is set before InitializeComponent so
            // the XAML bindings find it as they are created.
            BindingContext = new ProductoEnSucursalViewModel(Navigation,productoBuscadoSucursal, productoBuscadoViewModel);
            InitializeComponent ();
        }
    }
}
