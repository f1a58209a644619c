/*
 * Shows one inventory product, binding compiled XAML to a view model built for that item.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventarioProductoView : ContentView
    {
        public InventarioProductoView(InventarioDeProductosViewModel InventarioDeProductosViewModel, InventarioProducto InventarioProducto)
        {
            // Built from the parent list's view model and this view's Navigation, and set before
            // InitializeComponent so the XAML elements inherit it.
            BindingContext = new InventarioProductoViewModel(Navigation, InventarioDeProductosViewModel, InventarioProducto);
            InitializeComponent();
        }
    }
}
