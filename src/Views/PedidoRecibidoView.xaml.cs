/*
 * Code-behind for a reusable Xamarin.Forms view whose constructor loads the layout compiled from
 * its XAML.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidoRecibidoView : ContentView
    {
        public PedidoRecibidoView()
        {
            InitializeComponent();
        }
    }
}
