/*
 * Lists a company's products and services. The page builds its view model from WebService.Empresa
 * and passes itself as IViewModel, which exposes its navigation and ReloadVista. ReloadVista then
 * adds one child view per EmpresaProductos item.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductosAndServiciosPage :  ContentPage, IViewModel
    {
        public ProductosAndServiciosPage()
        {
            BindingContext = new ProductosAndServiciosViewModel(this,WebService.Empresa);
            InitializeComponent();
            // Runs after InitializeComponent because the productosAndServicios container exists
            // only once the XAML has loaded.
            ReloadVista();
        }

        public INavigation GetNavigation()
        {
            return Navigation;
        }

        public void ReloadVista()
        {
            var viewmodel = BindingContext as ProductosAndServiciosViewModel;
            // Clearing first makes each reload replace the rows instead of appending duplicates.
            productosAndServicios.Children.Clear();
            foreach (var item in viewmodel.EmpresaProductos)
            {
                // Each row gets the shared view model along with its own item.
                productosAndServicios.Children.Add(new ProductoOrServicioView(viewmodel, item));
            }
        }
    }
}
