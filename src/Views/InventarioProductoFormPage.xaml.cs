/*
 * Page for an inventory product form, binding its controls to a form view model built from the
 * page's navigation, the list view model and an optional product.
 */
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventarioProductoFormPage : ContentPage
    {
        public InventarioProductoFormPage(InventarioDeProductosViewModel InventarioDeProductosViewModel, InventarioProducto InventarioProducto = null)
        {
            // Set before InitializeComponent, so the bindings it creates start out with this view
            // model as their context.
            BindingContext = new InventarioProductoFormViewModel(Navigation, InventarioDeProductosViewModel, InventarioProducto);
            InitializeComponent();
        }
    }
}
