/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads the layout compiled from its
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidosBuscadorPage : ContentPage
    {
        public PedidosBuscadorPage()
        {
            InitializeComponent();
        }
    }
}
