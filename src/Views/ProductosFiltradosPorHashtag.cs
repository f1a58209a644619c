/*
 * Shows the products tagged with one hashtag, using the product search page's result layer. The
 * hashtag comes either as a Hashtag object or as a bare name. Both constructors register the page
 * as BuscadorDeProductosContent.Current. The object-based constructor defers loading to the first
 * OnAppearing, while the name-based one loads at once. CargarProductosFiltradosPorHashtag posts
 * the hashtag, the company and an optional sub-line to a web service, stores the reply in
 * resultadoDeLaBusqueda and then draws the products and a count label. FiltrarPorSubLinea, from
 * IFiltrosPorSubLineas, reloads the same hashtag restricted to the given sub-line.
 */
using System;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Forms;

namespace Fenroza.Views
{
    public class ProductosFiltradosPorHashtag : BuscadorDeProductosContent, Lib.Interfaces.IFiltrosPorSubLineas
    {
        private Hashtag hashtag;
        private String hashtag_nombre;
        /// <summary>
        /// Makes OnAppearing load only the first time the page appears, not each time it comes back
        /// into view.
        /// </summary>
        private bool IsCargado;

        public ProductosFiltradosPorHashtag(Hashtag hashtag)
        {
            BuscadorDeProductosContent.Current = this;
            IsCargado = false;

            //Visualizar capa de resultados
            VisualizarCapaDeResultados();

            this.hashtag = hashtag;
            this.hashtag_nombre = "";

            setIconoPage(this.hashtag.ImageSource);
            // Sub-line filters are offered only for a hashtag tied to a line but not already to
            // one sub-line; clearing first keeps a single filter view in the container.
            if (hashtag.LineaId != 0 && hashtag.SubLineaId == 0)
            {
                GetFiltrosPorSubLineas().Children.Clear();
                GetFiltrosPorSubLineas().Children.Add(new FiltrosPorSubLineasView(this, hashtag.LineaId));
            }
        }

        protected override void OnAppearing()
        {
            if (!IsCargado)
            {
                UserDialogs.Instance.ShowLoading("Por favor, espere...!");
                IsCargado = true;
                CargarProductosFiltradosPorHashtag();
            }
        }

        /// <summary>
        /// The hashtag stays null, so the title, the request and the count label all fall back to
        /// hashtag_nombre, and loading starts right away instead of in OnAppearing.
        /// </summary>
        public ProductosFiltradosPorHashtag(String hashtag_nombre, bool is_hashtag)
        {
            BuscadorDeProductosContent.Current = this;
            VisualizarCapaDeResultados();//Capa carga hasta para obtener datos
            hashtag = null;
            this.hashtag_nombre = hashtag_nombre;
            CargarProductosFiltradosPorHashtag();
        }


        public void FiltrarPorSubLinea(FiltroPorSubLineaViewModel FiltroPorSubLineaViewModel)
        {
            CargarProductosFiltradosPorHashtag(FiltroPorSubLineaViewModel.SubLineaId);
        }

        /// <summary>
        /// SubLineaId defaults to 0 and is sent as is. Being async void, the method cannot be
        /// awaited by callers, so the try/catch inside is what handles its failures.
        /// </summary>
        async internal void CargarProductosFiltradosPorHashtag(int SubLineaId = 0)
        {
            if (hashtag != null){ Title = "#" + hashtag.Nombre; }
            else { Title = "#" + hashtag_nombre; }

            //Ocultamos la barra de busqueda
            OcultarBarraDeBusqueda();
            //Ocultamos busqurdas sugeridas
            OcultarBusquedasSugeridas();
            //Visualizar capa de carga
            MostrarLoadin();
            try
            {
                // arma el request
                WebService webTiendaWebService = new WebService("fenroza/productosFiltradosPorHashtag.php");
                //Agregando parametros por POST JSON
                webTiendaWebService.AddParametroJson("ClienteTokenSecurity",
                    UserSesion.userSesion.TokenSecurity); //Necesario para agregar al carrito
                webTiendaWebService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webTiendaWebService.AddParametroJson("SubLineaId", SubLineaId);
                // Object-based pages send HashtagId, and their hashtag_nombre is "", so no name is
                // sent. Name-based pages send only HashtagNombre.
                if (hashtag != null) { webTiendaWebService.AddParametroJson("HashtagId", hashtag.Id.ToString()); }
                if (!string.IsNullOrEmpty(hashtag_nombre)) { webTiendaWebService.AddParametroJson("HashtagNombre", hashtag_nombre); }
                //Enviando parametros por post
                await webTiendaWebService.SendPostJsonAsync();

                //En caso que hubiera un error en la comunicación se muestra en el popup del error.
                if (webTiendaWebService.StatusCodeIs200())
                {
                    // resultadoDeLaBusqueda is replaced only on a 200 reply. After a failed status
                    // or an exception it keeps its earlier value, which the drawing steps below
                    // still use.
                    resultadoDeLaBusqueda = Newtonsoft.Json.JsonConvert.DeserializeObject<RespuestaBuscadorDeProductos>(webTiendaWebService.GetHttpRespuesta().Content);
                    resultadoDeLaBusqueda.EstablecerSourceInFotos();
                    getLabelCantidadProductosEncontrados().IsVisible = true;
                }
                else
                {
                    await DisplayAlert("Disculpa",
                        "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.",
                        "Aceptar");
                }
            }
            catch (Exception)
            {
                getLabelCantidadProductosEncontrados().IsVisible = false;
                await DisplayAlert("Disculpa",
                    "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.",
                    "Aceptar");
            }

            //Visualiza productos
            VisualizarProductos();
            //Visualizar cantidad de productos encertados.
            VisualizarCantidadDeProductos();
            //Ocultar capa de carga
            OcultarLoadin();
        }

        /// <summary>
        /// Picks the wording by count: 0 gives "Ningún producto disponible…", 1 gives the singular
        /// sentence, and 5 gives "5 productos con el hashtag #x". The hashtag object's name wins
        /// over hashtag_nombre when present.
        /// </summary>
        private void VisualizarCantidadDeProductos()
        {
            int contar = resultadoDeLaBusqueda.Productos.Count;
            string hashtag_n = "#" + hashtag_nombre;
            if (hashtag != null) { hashtag_n = "#" + hashtag.Nombre; }

            if (contar == 0) { getLabelCantidadProductosEncontrados().Text = "Ningún producto disponible con el hashtag " + hashtag_n; }
            else if (contar == 1) { getLabelCantidadProductosEncontrados().Text = "Se encontro un solo producto con el hashtag " + hashtag_n; }
            else { getLabelCantidadProductosEncontrados().Text = contar.ToString() + " productos con el hashtag " + hashtag_n; }
        }
    }
}
