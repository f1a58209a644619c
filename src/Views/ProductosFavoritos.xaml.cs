/*
 * Shows the signed-in client's favorite products by reusing the inherited product search page with
 * its search bar hidden. Each time the page appears, it posts the client's token and company id to
 * the favorites web service, deserializes the reply into the inherited search result, and then
 * renders the products and a count label. When a product's favorite flag changes,
 * AgregarOrQuitarFavorito updates that product's view if it is on screen, or appends a newly
 * favorited product and re-renders, and then recounts.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    public class ProductosFavoritos : BuscadorDeProductosContent, IProductosFavoritos
    {
        public ProductosFavoritos()
        {
            // Hands this page out through the inherited IproductosFavoritos member, typed as the
            // interface this class implements.
            IproductosFavoritos = this;
        }

        protected override void OnAppearing()
        {
            // Reloads on every appearance, so the list reflects favorites changed while the page
            // was hidden.
            CargarProductosFavoritos();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; exceptions raised inside the try are
        /// shown as an alert instead of propagating.
        /// </summary>
        internal async void CargarProductosFavoritos()
        {
            Title = "Productos favoritos";
            OcultarBarraDeBusqueda();
            MostrarLoadin();
            try
            {
                WebService webService = new WebService("fenroza/productosFavoritos.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                await webService.SendPostJsonAsync();
                if (webService.StatusCodeIs200())
                {
                    resultadoDeLaBusqueda = JsonConvert.DeserializeObject<RespuestaBuscadorDeProductos>(webService.GetHttpRespuesta().Content);
                    resultadoDeLaBusqueda.EstablecerSourceInFotos();
                    getLabelCantidadProductosEncontrados().IsVisible = true;
                }
                else
                {
                    // On a non-200 status the previously stored result is kept and is rendered
                    // again below.
                    await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet "
                        + " e intenta nuevamente.", "Aceptar");
                }
            }
            catch (Exception e)
            {
                getLabelCantidadProductosEncontrados().IsVisible = false;
                await DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }
            // These steps run after success and after failure alike, so the loading indicator is
            // hidden in both cases.
            VisualizarProductos();
            VisualizarCantidadDeProductosFavoritos();
            OcultarLoadin();
        }

        /// <summary>
        /// Counts only products whose flag is set, because unfavoriting leaves the product in the
        /// list. For example, with three listed products and one unflagged, the label reads "2
        /// productos en su lista de favoritos".
        /// </summary>
        private void VisualizarCantidadDeProductosFavoritos()
        {
            int cantidadFavoritos = 0;
            foreach (var productoBuscado in resultadoDeLaBusqueda.Productos)
            {
                if (productoBuscado.IsProductoFavorito)
                {
                    cantidadFavoritos++;
                }
            }
            if (cantidadFavoritos == 0)
            {
                getLabelCantidadProductosEncontrados().Text = "Ningún producto en sus lista de favoritos";
            }
            else
            {
                if (cantidadFavoritos == 1)
                {
                    getLabelCantidadProductosEncontrados().Text = "Un solo producto en su lista de favoritos";
                }
                else
                {
                    getLabelCantidadProductosEncontrados().Text = cantidadFavoritos.ToString() +
                        " productos en su lista de favoritos";
                }
            }
        }

        public void AgregarOrQuitarFavorito(ProductoBuscado productoBuscado)
        {
            // Unfavoriting only hides the mark on the product's existing view, looked up by
            // Codigo. The product stays in the result list.
            if (productoBuscado.IsProductoFavorito == false)
            {
                //si existe en la lista lo quita, de lo contrario no hace nada
                if (ListaProductoBuscadoView.ContainsKey(productoBuscado.Codigo))
                {
                    ((ProductoBuscadoView)ListaProductoBuscadoView[productoBuscado.Codigo]).DejarDeVisualizarFavorito();
                }
            }
            else
            {
                //antes de agregar checar que no exista ya en la lista
                if (ListaProductoBuscadoView.ContainsKey(productoBuscado.Codigo))
                {
                    ((ProductoBuscadoView)ListaProductoBuscadoView[productoBuscado.Codigo]).VisualizarFavorito();
                }
                else
                {
                    //si no existe, lo agrega a la lista y vuelve a visualizarlos
                    resultadoDeLaBusqueda.Productos.Add(productoBuscado);
                    // Re-rendering is what creates a view for the appended product, so later
                    // toggles can find it by Codigo.
                    VisualizarProductos();
                }
            }
            // Recounts after either branch, since both can change how many flagged products there
            // are.
            VisualizarCantidadDeProductosFavoritos();
        }
    }
}
