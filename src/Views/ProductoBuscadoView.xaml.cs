/*
 * Shows one searched product in a Xamarin.Forms view whose main constructor wraps the product in a
 * ProductoBuscadoViewModel set as the binding context. Clicking the similar-products button pushes
 * a BuscadorDeProductosContent onto the main page's navigation stack, built from the product's
 * Generico with is_similares set. When the view model reports a change to "IsProductoFavorito",
 * the view passes its product to IproductosFavoritos, which callers must assign after
 * construction.
 */
using Fenroza.CustomControls;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoBuscadoView : ContentView, IListaBase, IVista
    { 
        ProductoBuscado productoBuscado;
        public IProductosFavoritos IproductosFavoritos { get; set; }
        public ProductoBuscadoView(ProductoBuscado productoBuscado)
        {
            this.BindingContext = new ProductoBuscadoViewModel(productoBuscado);
            InitializeComponent();
            // Starts out null, so favourite changes have no effect until a caller assigns a
            // handler.
            IproductosFavoritos = null;
            this.productoBuscado = productoBuscado;

            buttonSimilares.Clicked += ButtonSimilares_Clicked;
            ((ProductoBuscadoViewModel)BindingContext).PropertyChanged += (s, e) => { if (e.PropertyName == "IsProductoFavorito") AgregarOrQuitarFavorito(); };
            ActualizarVista();
        }
        /// <summary>
        /// Parameterless constructor for XAML use: no view model and productoBuscado stays null,
        /// so the similar products are read from the binding context.
        /// </summary>
        public ProductoBuscadoView()
        {
            InitializeComponent();
            buttonSimilares.Clicked += ButtonSimilares_Clicked;
        }

        public void ActualizarVista()
        {
     
        }

        private void ProductoBuscadoView_BindingContextChanged(object sender, EventArgs e)
        {
           
        }

        private async void ButtonSimilares_Clicked(object sender, EventArgs e)
        {
            // Falls back to the view model's product when none was stored; the cast throws if the
            // binding context is any other type.
            ProductoBuscado producto = productoBuscado ?? ((ProductoBuscadoViewModel)BindingContext).ProductoBuscado;
            await Application.Current.MainPage.Navigation.PushAsync(new BuscadorDeProductosContent(producto.Generico, is_similares: true));
        }

        private async void AgregarOrQuitarFavorito()
        {
            // With no handler assigned, the change is silently dropped; the stored product is null
            // when the parameterless constructor was used.
            IproductosFavoritos?.AgregarOrQuitarFavorito(productoBuscado);
        }

        public void RefrescarLista()
        {
          
        }

        public void EliminarItem(object item)
        {
           
        }

        internal void DejarDeVisualizarFavorito()
        {
            // Hides the whole view rather than removing it from its parent.
            IsVisible = false;
        }

        internal void VisualizarFavorito()
        {
            IsVisible = true;
        }

        internal async Task RaisePropertyChangedConUserSesion()
        {
           
        }
    }
}
