/*
 * Shows products searched from home by binding to TiendaOnlineViewModel.Current, so views created
 * while Current is unchanged share its state.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductosBuscadosEnHomeView : ContentView
    {
        public ProductosBuscadosEnHomeView()
        {
            BindingContext = TiendaOnlineViewModel.Current;
            InitializeComponent();
        }
    }
}
