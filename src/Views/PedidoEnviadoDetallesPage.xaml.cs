/*
 * Shows a sent order's details: the given view model becomes the binding context, and on the
 * page's first appearance each of its Sucursales gets its own child view.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidoEnviadoDetallesPage : ContentPage
    {
        bool IsAppearing;
        public PedidoEnviadoDetallesPage(PedidoEnviadoViewModel pedidoEnviadoViewModel)
        {
            this.BindingContext = pedidoEnviadoViewModel;
            IsAppearing = false;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            var viewModel = (PedidoEnviadoViewModel)this.BindingContext;
            // The flag stays set after the first fill, so appearing again doesn't rebuild or
            // duplicate the child views.
            if (!IsAppearing)
            {
                this.sucursales.Children.Clear();
                IsAppearing = true;
                foreach (var sucursal in viewModel.Sucursales)
                    this.sucursales.Children.Add(new PedidoEnviadoSucursalView(sucursal));
            }
        }
    }
}
