/*
 * Page showing one searched product: the constructor adds one ProductoEnSucursalView per entry of
 * the view model's Sucursales, highest Stock first, and the ProductoEnSucursalesFotos view is
 * rebuilt on every appearance.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;

namespace Fenroza.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProductoEnSucursalesContent : ContentPage {

        public ProductoEnSucursalesContent (ProductoBuscadoViewModel productoBuscadoViewModel) {
            // Set before InitializeComponent so XAML bindings resolve at load, and before
            // LoadDisponibilidadPorSucursales, which reads it and needs the controls
            // InitializeComponent creates.
            BindingContext = productoBuscadoViewModel;
            InitializeComponent ();
            this.Title = productoBuscadoViewModel.Nombre;
            LoadDisponibilidadPorSucursales ();
        }

        void LoadDisponibilidadPorSucursales () {
            var viewModel = BindingContext as ProductoBuscadoViewModel;
            // Stocks 3, 10, 0 display as 10, 3, 0; ties keep their original order.
            var sucursalesOrdenadas = viewModel.Sucursales.OrderByDescending (x => x.Stock).ToList ();
            sucursales.Children.Clear ();
            foreach (var item in sucursalesOrdenadas) {
                sucursales.Children.Add (new ProductoEnSucursalView (item, viewModel));
            }
        }

        protected override void OnAppearing () {
            var viewModel = BindingContext as ProductoBuscadoViewModel;
            // OnAppearing can run repeatedly, so clearing first keeps exactly one photo view.
            fotosDelProducto.Children.Clear ();
            fotosDelProducto.Children.Add (new ProductoEnSucursalesFotos (viewModel));
        }
    }

}
