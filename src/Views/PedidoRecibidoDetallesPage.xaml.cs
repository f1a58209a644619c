/*
 * Shows the details of a received order: the view model passed in becomes the binding context, and
 * on the first appearance the page fills the sucursales container with one
 * PedidoEnviadoSucursalView per entry in the model's Sucursales.
 */
using Rg.Plugins.Popup.Extensions;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidoRecibidoDetallesPage : ContentPage
    {
        /// <summary>
        /// Becomes true after the first build, so later appearances keep the existing children
        /// instead of adding them again.
        /// </summary>
        bool IsAppearing;
        public PedidoRecibidoDetallesPage(PedidoRecibidoViewModel pedidoRecibidoViewModel)
        {
            BindingContext = pedidoRecibidoViewModel;
            IsAppearing = false;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // The cast throws if BindingContext was replaced with another type.
            PedidoRecibidoViewModel model = (PedidoRecibidoViewModel)BindingContext;
            if (!IsAppearing)
            {
                sucursales.Children.Clear();
                IsAppearing = true;
                foreach (var s in model.Sucursales)
                {
                    sucursales.Children.Add(new PedidoEnviadoSucursalView(s));
                }
            }
        }
    }
}
