/*
 * Code-behind for a XAML content view that builds and binds its own view model on construction.
 */
using Plugin.Media;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Fenroza.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoOrServicioEnSucursalView : ContentView
    {
        public ProductoOrServicioEnSucursalView(ProductoOrServicioViewModel ProductoOrServicioViewModel, EmpresaProductoEnSucursal EmpresaProductoEnSucursal)
        {
            // Set before InitializeComponent so markup bindings resolve against this view model as
            // soon as they are created.
            this.BindingContext = new ProductoOrServicioEnSucursalViewModel(this.Navigation, ProductoOrServicioViewModel, EmpresaProductoEnSucursal);
            InitializeComponent();
        }
    }
}
