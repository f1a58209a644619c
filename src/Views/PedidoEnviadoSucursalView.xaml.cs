/*
 * Shows one branch of a sent order and adds a product view for each product in its view model.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidoEnviadoSucursalView : ContentView
    {
        PedidoEnviadoSucursalViewModel vm;
        public PedidoEnviadoSucursalView(PedidoEnviadoSucursalViewModel pedidoEnviadoSucursalViewModel)
        {
            BindingContext = vm = pedidoEnviadoSucursalViewModel;
            InitializeComponent();
            // Runs after InitializeComponent, which creates the productos container. The product
            // list is read only once here.
            foreach(PedidoEnviadoProductoViewModel pedidoEnviadoProductoViewModel in vm.Productos)
            {
                productos.Children.Add(new PedidoEnviadoProductoView(pedidoEnviadoProductoViewModel));
            }
        }
    }
}
