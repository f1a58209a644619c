/*
 * Marks a client order as received by the seller and reports whether the server accepted it.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class VendedorDarPedidoPorRecibidoWebService : WebService
    {
        public ResultadoWebService ResultadoWebService { get; set; }

        /// <summary>
        /// The static EmpresaId is copied as text when the service is built. The session token is
        /// read here too, so a session must exist beforehand.
        /// </summary>
        public VendedorDarPedidoPorRecibidoWebService(int cliente_compra_id) : base()
        {
            this.ResultadoWebService = null;
            SetNameService("fenroza/vendedorDarPedidoPorRecibido.php");
            AddParametroJson("EmpresaId", EmpresaId.ToString());
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("ClienteCompraId", cliente_compra_id);
        }

        /// <summary>
        /// True only for a 200 response whose parsed result is non-null and successful. A failure
        /// result is kept in ResultadoWebService, an exception clears it, and a non-200 status
        /// leaves it unchanged.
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
