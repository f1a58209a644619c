/*
 * Builds the view for one branch's shopping-cart group: binds it to a view model and fills the
 * productos container with one product view per product.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Model;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarritoDeCompraSucursalView : ContentView
    {
        public CarritoDeCompraSucursalView(CarritoDeCompraSucursal sucursal)
        {

            BindingContext = new CarritoDeCompraSucursalViewModel(Navigation, sucursal);
            InitializeComponent();
            // Clears any children declared in XAML so that the container holds only this branch's
            // products.
            productos.Children.Clear();
            foreach (CarritoDeCompraProducto producto in sucursal.Productos)
            {
                productos.Children.Add(new CarritoDeCompraProductoView(producto));
            }
        }
    }
}
