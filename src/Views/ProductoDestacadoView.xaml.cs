/*
 * Shows one searched product: the product is wrapped in a ProductoBuscadoViewModel that serves as
 * the binding context, its code and favourite flag are exposed through that view model, and its
 * hashtag child view can be rebuilt on demand.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoDestacadoView : ContentView, IVista
    {
        private ProductoBuscadoViewModel vm;

        public ProductoDestacadoView(ProductoBuscado productoBuscado)
        {
            BindingContext = vm = new ProductoBuscadoViewModel(productoBuscado);
            InitializeComponent();
            // This runs after InitializeComponent because hashtagsDelProducto exists only once the
            // XAML is loaded.
            ActualizarVista();
        }
        public string Codigo
        {
            get { return vm.Codigo; }
        }
        public bool IsProductoFavarito
        {
            get
            {
                return vm.IsProductoFavorito;
            }
            set
            {
                vm.IsProductoFavorito = value;
            }
        }
        public void ActualizarVista()
        {
            // Clearing first means repeated calls leave a single hashtag view.
            hashtagsDelProducto.Children.Clear();
            hashtagsDelProducto.Children.Add(new ProductoBuscadoHashtagsView(vm.ProductoBuscado));
        }
        public async Task RaisePropertyChangedConUserSesion()
        {
            vm.RaisePropertyChangedConUserSesion();
        }
    }
}
