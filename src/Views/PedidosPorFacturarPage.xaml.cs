/*
 * Only builds the page's XAML-defined layout; code sets no binding context and adds no appearance
 * handling.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidosPorFacturarPage : ContentPage
    {
        public PedidosPorFacturarPage()
        {
            InitializeComponent();
        }
    }
}
