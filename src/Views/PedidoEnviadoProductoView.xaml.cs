/*
 * Shows one product of a sent order, bound to the view model passed in.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidoEnviadoProductoView : ContentView
    {


        public PedidoEnviadoProductoView(PedidoEnviadoProductoViewModel pedidoEnviadoProductoViewModel)
        {
            // Set before InitializeComponent so XAML bindings resolve against this view model.
            BindingContext = pedidoEnviadoProductoViewModel;
            InitializeComponent();
        }
    }
}
