/*
 * Marks a client order as dispatched by the seller and reports whether the server accepted it.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class VendedorDarPedidoPorDespachadoWebService : WebService
    {
        public ResultadoWebService ResultadoWebService { get; set; }

        /// <summary>
        /// The order of these calls does not affect the body, since Hashtable keys have no
        /// insertion order. EmpresaId is read from the static field and sent as text.
        /// </summary>
        public VendedorDarPedidoPorDespachadoWebService(int cliente_compra_id) : base()
        {
            this.ResultadoWebService = null;
            SetNameService("fenroza/vendedorDarPedidoPorDespachado.php");
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("EmpresaId", EmpresaId.ToString());
            AddParametroJson("ClienteCompraId", cliente_compra_id);
        }

        /// <summary>
        /// True only for status 200 with a non-null, successful result. A parsed failure is kept in
        /// ResultadoWebService, an exception clears it, and a non-200 status leaves it as it was.
        /// </summary>
        public async Task<bool> EnviarAprobacion()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    ResultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(
                        GetHttpRespuesta().Content);

                    if (ResultadoWebService != null && ResultadoWebService.IsOperacionExitosa)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                this.ResultadoWebService = null;
                return false;
            }
        }
    }
}
