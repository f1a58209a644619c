/*
 * Runs a product search page. The search text, plus an optional product code picked from a
 * suggestion, is posted to a product-search web service. The JSON reply is deserialized and one
 * view per product is rebuilt in a stack layout, indexed by product code. Focusing the search bar
 * opens a suggestions page modally, which calls back into RealizarBusquedaSugerida to run the same
 * load path. A loading dialog wraps each search, and the count label and availability legend are
 * set from the number of products returned.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections;
using Fenroza.CustomControls;
using Fenroza.Lib.Interfaces;
using System.Threading.Tasks;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Xamarin.Essentials;
using Xamarin.Forms.OpenWhatsApp;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuscadorDeProductosContent : ContentPage, IListaBase, Fenroza.Lib.Interfaces.IBusquedasSugeridas
    {
        /// <summary>
        /// Every constructor assigns this, so it points to the most recently built instance, which
        /// is not necessarily the page on screen.
        /// </summary>
        public static BuscadorDeProductosContent Current;
        /// <summary>
        /// Set to true by OcultarBusquedasSugeridas and never reset within this class.
        /// </summary>
        public bool IsOcultarBusquedasSugeridas = false;
        /// <summary>
        /// Built on the first qualifying focus and reused after that; Limpiar sets it back to null,
        /// so after each result display the next focus creates a fresh suggestions page.
        /// </summary>
        private BusquedasSugeridasPage busquedasSugeridas;
        public RespuestaBuscadorDeProductos resultadoDeLaBusqueda { get; set; }
        public IProductosFavoritos IproductosFavoritos { get; set; }
        /// <summary>
        /// Maps product Codigo to its ProductoBuscadoView; Hashtable.Add throws on a key already
        /// present, so a reply listing the same Codigo twice raises inside VisualizarProductos.
        /// </summary>
        public Hashtable ListaProductoBuscadoView { get; set; }
        /// <summary>
        /// Passed to BuscarProductosWebService together with the search text; true only when the
        /// page is built through the similar-products constructor.
        /// </summary>
        public bool is_similares;

        /// <summary>
        /// Gate for opening suggestions on focus; it stays false until OnAppearing first runs.
        /// </summary>
        public bool IsActivoBusquedasSugeridas { get; set; } = false;

        /// <summary>
        /// One-shot product code: LoadProductos sends it with the next request and then resets it
        /// to an empty string.
        /// </summary>
        private string ProductoCodigoBuscar
        {
            get;
            set;
        }

        public BuscadorDeProductosContent()
        {
            InitializeComponent();
            Current = this;
            ListaProductoBuscadoView = new Hashtable();
            is_similares = false;
                        
            IproductosFavoritos = null;
            // Only this constructor subscribes to Appearing, so only a page built without initial
            // text moves focus to the search bar when it appears.
            this.Appearing += BuscadorDeProductosContent_Appearing;
            searchBarBuscador.Unfocused += SearchBarBuscador_Unfocused;
            searchBarBuscador.Focused += SearchBarBuscador_Focused;
        }
        public BuscadorDeProductosContent(string buscar)
        {
            InitializeComponent();
            Current = this;
            is_similares = false;
            ListaProductoBuscadoView = new Hashtable();
            IproductosFavoritos = null;
            searchBarBuscador.Text = buscar;
            // The returned task is not awaited, so construction completes while the request is
            // still pending.
            this.LoadProductos();
            searchBarBuscador.Unfocused += SearchBarBuscador_Unfocused;
            searchBarBuscador.Focused += SearchBarBuscador_Focused;
        }

        /// <summary>
        /// Similar-products mode: the bar is hidden, collapsed and disabled, and no focus handlers
        /// are attached, so suggestions can never open from here.
        /// </summary>
        public BuscadorDeProductosContent(string buscar, bool is_similares)
        {
            InitializeComponent();
            Current = this;
            this.is_similares = is_similares;
            ListaProductoBuscadoView = new Hashtable();
            IproductosFavoritos = null;
            this.Title = "Productos similares";
            searchBarBuscador.IsVisible = false;
            searchBarBuscador.HeightRequest = 0;
            searchBarBuscador.Text = buscar;
            searchBarBuscador.IsEnabled = false;
            this.LoadProductos();
        }

        public StackLayout GetFiltrosPorSubLineas()
        {
            return filtrosPorSubLineas;
        }

        protected override void OnAppearing()
        {
         
            // Focus events raised before the page has appeared therefore do nothing.
            IsActivoBusquedasSugeridas = true;
        }

        private void SearchBarBuscador_Focused(object sender, FocusEventArgs e)
        {
            // The visibility check keeps a hidden bar, whether in similar mode or after
            // OcultarBarraDeBusqueda, from opening suggestions.
            if (IsActivoBusquedasSugeridas && searchBarBuscador.IsVisible)
            {
                searchBarBuscador.IsEnabled = false;

                if (busquedasSugeridas == null)
                {
                    // The page receives this instance as its IBusquedasSugeridas target, which is
                    // how RealizarBusquedaSugerida gets called.
                    busquedasSugeridas = new BusquedasSugeridasPage(this);
                }

                // Not awaited, so the bar is re-enabled on the next line before the push
                // completes.
                this.Navigation.PushModalAsync(new CustomNavigationPage(busquedasSugeridas), false);

                searchBarBuscador.IsEnabled = true;
            }
        }

        private void SearchBarBuscador_Unfocused(object sender, FocusEventArgs e)
        {
        }



        /// <summary>
        /// Hides the result layer, then posts the company id and the session token to the
        /// suggested-searches endpoint; any exception is caught and ignored.
        /// </summary>
        private async void ConsultarBusquedasSugeridas()
        {
            resultado.IsVisible = false; ;
            try
            {
                WebService webService = new WebService("fenroza/busquedasSugeridas.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await webService.SendPostJsonAsync();
                if (webService.StatusCodeIs200())
                {
                    ResultadoBusquedasSugeridas respuesta = JsonConvert.DeserializeObject<ResultadoBusquedasSugeridas>(webService.GetHttpRespuesta().Content);
                }
            }
            catch (Exception)
            {

            }
        }

        

        public void setIconoPage(string imageSource)
        {
        }



        internal Label getLabelCantidadProductosEncontrados()
        {
            return labelCantProductosEnontrados;
        }

        private void BuscadorDeProductosContent_Appearing(object sender, EventArgs e)
        {
            // Focusing an empty bar fires SearchBarBuscador_Focused, which can open the
            // suggestions page straight away.
            if(String.IsNullOrEmpty(searchBarBuscador.Text))
                searchBarBuscador.Focus();
        }

        internal async void MostrarProductosSimilares()
        {
        }

        private void SearchBarBuscador_SearchButtonPressed(object sender, EventArgs e)
        {
            LoadProductos();
        }

        async Task LoadProductos()
        {
            resultado.IsVisible = true;
            this.MostrarLoadin();
            leyendaDisponibilidad.IsVisible = false;
            try
            {
                var webService = new BuscarProductosWebService(searchBarBuscador.Text, is_similares);
                // Only a code that is neither null nor empty is sent; after sending, it is cleared
                // so that a later plain text search does not repeat it.
                if (ProductoCodigoBuscar != "" && ProductoCodigoBuscar != null)
                {
                    webService.AddParametroJson("ProductoCodigo", ProductoCodigoBuscar);
                    ProductoCodigoBuscar = "";
                }

                await webService.SendPostJsonAsync();
                if (webService.StatusCodeIs200())
                {
                    this.resultadoDeLaBusqueda = JsonConvert.DeserializeObject<RespuestaBuscadorDeProductos>(webService.GetHttpRespuesta().Content);
                    this.resultadoDeLaBusqueda.EstablecerSourceInFotos();
                    labelCantProductosEnontrados.IsVisible = true;
                    // Label by count: 0 shows an alert and keeps the legend hidden, 1 uses the
                    // singular text, and for example 5 gives "5 productos que contienen la palabra
                    // 'x'".
                    if (this.resultadoDeLaBusqueda.Productos.Count == 0)
                    {
                        labelCantProductosEnontrados.Text = "Sin resultado para la busqueda con la palabra '" + searchBarBuscador.Text + "'";
                        await DisplayAlert("Sin resultado", "Su busqueda no genero ningún resultado. Se recomienda utilizar busquedas con una sola palabra y con almenos 3 caracteres", "Aceptar");
                    }
                    else if (this.resultadoDeLaBusqueda.Productos.Count == 1)
                    {
                        leyendaDisponibilidad.IsVisible = true;
                        labelCantProductosEnontrados.Text = "Un solo producto encontrado con la palabra '" + searchBarBuscador.Text + "'";                        
                    }
                    else
                    {
                        leyendaDisponibilidad.IsVisible = true;
                        labelCantProductosEnontrados.Text = this.resultadoDeLaBusqueda.Productos.Count.ToString()  +" productos que contienen la palabra '" + searchBarBuscador.Text + "'";                        
                    }
                }
                else
                {
                    // resultadoDeLaBusqueda is left as it was, so the VisualizarProductos call
                    // below redraws the previous search's products.
                    await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }
            catch (Exception e)
            {
                // When deserialization throws, the earlier resultadoDeLaBusqueda also survives and
                // is what gets redrawn.
                labelCantProductosEnontrados.IsVisible = false;
                await DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");

            }

            // Reached on success, on a non-200 status and after an exception, so the list is
            // always rebuilt and the loading dialog always closed.
            await this.VisualizarProductos();
            this.OcultarLoadin();
            
        }

        public void VisualizarCapaDeResultados()
        {
            this.resultado.IsVisible = true;
        }

        /// <summary>
        /// Besides emptying the view and the code index, it drops the cached suggestions page.
        /// </summary>
        public async Task Limpiar()
        {
            this.resultado.IsVisible = false;                        
            this.productosVisualizados.Children.Clear();
            this.ListaProductoBuscadoView.Clear();
            this.busquedasSugeridas = null;
        }

        /// <summary>
        /// Clears first, then adds one view per product in reply order, handing each the current
        /// favorites handler, which is null unless assigned from outside.
        /// </summary>
        public async Task VisualizarProductos()
        {
            await this.Limpiar();
            this.resultado.IsVisible = true;
            if (resultadoDeLaBusqueda != null)
            {
                foreach (var producto in this.resultadoDeLaBusqueda.Productos)
                {
                    var v = new ProductoBuscadoView(producto);
                    v.IproductosFavoritos = this.IproductosFavoritos;
                    this.productosVisualizados.Children.Add(v);
                    this.ListaProductoBuscadoView.Add(producto.Codigo, v);
                }
            }
        }

        public void OcultarLoadin()
        {
            UserDialogs.Instance.HideLoading();
            
        }

        public void MostrarLoadin()
        {            
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
        }

        private void SearchBarBuscador_TextChanged(object sender, TextChangedEventArgs e)
        {
           
          
        }

        public void RefrescarLista()
        {
            
        }

        public void EliminarItem(object item)
        {
           
        }

        /// <summary>
        /// Unlike the similar-products constructor, this keeps the bar's height and its focus
        /// handlers.
        /// </summary>
        internal void OcultarBarraDeBusqueda()
        {
            searchBarBuscador.IsVisible = false;
            searchBarBuscador.IsEnabled = false;
        }

        /// <summary>
        /// Also makes the result layer visible, so results hidden while searching reappear.
        /// </summary>
        public void OcultarBusquedasSugeridas()
        {
            IsOcultarBusquedasSugeridas = true;

            this.resultado.IsVisible = true;
        }

        private void ListViewUltimasBusquedas_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast yields null for an item of any other type, which makes the next line throw.
            BusquedaSugerida busquedaSugerida = e.Item as BusquedaSugerida;
            //buscar
            this.searchBarBuscador.Text = busquedaSugerida.Busqueda;
            LoadProductos();
        }

        /// <summary>
        /// Sets the text and, when present, the one-shot product code, then awaits the same load
        /// path as a typed search.
        /// </summary>
        public async Task RealizarBusquedaSugerida(BusquedaSugerida busquedaSugerida)
        {
            this.searchBarBuscador.Text = busquedaSugerida.Busqueda;

            if (busquedaSugerida.CodigoProducto != "" && busquedaSugerida.CodigoProducto != null)
            {
                ProductoCodigoBuscar = busquedaSugerida.CodigoProducto;
            }

            await LoadProductos();
        }
    }
}
