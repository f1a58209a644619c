/*
 * Hooks the switch's Toggled event to the bound ProductoBuscadoViewModel, which is asked to
 * confirm adding or removing the featured product.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoBuscadoIconosView : ContentView
    {
        public ProductoBuscadoIconosView()
        {
            InitializeComponent();
            agregarOrQuitarProductoDescatado.Toggled += AgregarOrQuitarProductoDescatado_Toggled;
        }

        private async void AgregarOrQuitarProductoDescatado_Toggled(object sender, ToggledEventArgs e)
        {
            // Toggles are ignored unless the binding context is a ProductoBuscadoViewModel.
            if(BindingContext is ProductoBuscadoViewModel vm)
            {
                // Confirmation runs only when the switch disagrees with IsProductoDestacado; a
                // toggle that already matches the model does nothing.
                if (!vm.IsProductoDestacado.Equals(agregarOrQuitarProductoDescatado.IsToggled))
                {
                    await vm.ConfirmarAgregarOrQuitarProductoDestacadoAsync();
                }
            }
        }
    }
}
