/*
 * Shows the featured products section: its binding context is the shared current store view model,
 * set before the XAML loads, and the product list's scroll events are wired to a handler.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductosDestacadosView : ContentView
    {
        public ProductosDestacadosView()
        {
            BindingContext = TiendaOnlineViewModel.Current;
            InitializeComponent();
            productosDestacados.Scrolled += ProductosDestacados_Scrolled;
        }

        private void ProductosDestacados_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
        }
    }
}
