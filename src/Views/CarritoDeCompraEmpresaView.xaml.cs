/*
 * Shows one company's cart by binding it to a view model and then filling the sucursales container
 * with one child view per entry in empresa.Sucursales.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarritoDeCompraEmpresaView : ContentView
    {
        public CarritoDeCompraEmpresaView(CarritoDeCompraEmpresa empresa)
        {
            BindingContext = new CarritoDeCompraEmpresaViewModel(empresa);

            InitializeComponent();

            // Clears any children declared in XAML so that the container holds only the generated
            // views.
            sucursales.Children.Clear();
            foreach (var item in empresa.Sucursales)
            {
                sucursales.Children.Add(new CarritoDeCompraSucursalView(item));
            }
        }
    }
}
