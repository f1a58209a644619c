/*
 * Shopping-cart page that builds its view model, publishes it as the shared current instance and
 * redraws one view per company each time the page appears. The view model receives the page as its
 * ICarritoDeCompra.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarritoDeCompraPage : ContentPage, ICarritoDeCompra
    {
        CarritoDeCompraViewModel vm;
        public CarritoDeCompraPage ()
        {
            vm = new CarritoDeCompraViewModel(this);
            CarritoDeCompraViewModel.Current = vm;
            BindingContext = vm;
			InitializeComponent();
       }

        protected override void OnAppearing()
        {
            // Redrawing on every appearance picks up cart changes made while the page was hidden.
            RedibujarCarrito();
        }

        public async Task RedibujarCarrito()
        {
            // Refreshes the empty-cart flag, then clears and rebuilds the container, so an empty
            // Empresas list leaves it empty.
            vm.RaisePropertyChangedIsCarritoVacio();
            empresas.Children.Clear();
            foreach (CarritoDeCompraEmpresa o in vm.Empresas)
            {
                empresas.Children.Add(new CarritoDeCompraEmpresaView(o));
            }
            
        }
    }
}
