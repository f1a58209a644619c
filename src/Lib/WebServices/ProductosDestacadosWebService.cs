/*
 * Fetches the featured products for a company and wraps each in a product view model.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class ProductosDestacadosWebService : WebService
    {
        public ProductosDestacadosWebService(int empresa_id) : base()
        {
            SetNameService("fenroza/productosDestacados.php");
            AddParametroJson("EmpresaId", empresa_id);
            // Copies the current static EmpresaGrupoId; a later change does not reach a service
            // that is already built.
            AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId);
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
        }

        /// <summary>
        /// Sends, then on 200 deserializes the product answer and maps Productos in order. Any
        /// exception, including a null body or null list, gives an empty collection.
        /// </summary>
        public async Task<ObservableCollection<ProductoBuscadoViewModel>> Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var resultado = JsonConvert.DeserializeObject<RespuestaBuscadorDeProductos>(
                                            GetHttpRespuesta().Content);
                    // Runs on the whole result before the products are wrapped, so the view models
                    // see its effect.
                    resultado.EstablecerSourceInFotos();
                    var observableProductos = new ObservableCollection<ProductoBuscadoViewModel>();
                    foreach (var item in resultado.Productos)
                    {
                        observableProductos.Add(new ProductoBuscadoViewModel(item));
                    }
                    return observableProductos;
                }
            }
            catch (Exception e)
            {

            }
            return new ObservableCollection<ProductoBuscadoViewModel>();
        }
    }
}
