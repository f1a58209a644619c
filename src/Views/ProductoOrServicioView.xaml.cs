/*
 * Shows one company product or service by binding it to a new per-item view model that also holds
 * this view's navigation and the shared list view model.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoOrServicioView : ContentView
    {
        public ProductoOrServicioView(ProductosAndServiciosViewModel vm,Lib.Model.EmpresaProducto EmpresaProducto)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this context as
            // they load.
            BindingContext = new ProductoOrServicioViewModel(Navigation,vm,EmpresaProducto);
            InitializeComponent();
        }
    }
}
