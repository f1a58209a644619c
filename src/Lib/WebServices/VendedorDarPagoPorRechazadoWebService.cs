/*
 * Marks a client purchase's payment as rejected on the server and reports whether that succeeded.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class VendedorDarPagoPorRechazadoWebService : WebService
    {
        public ResultadoWebService ResultadoWebService { get; set; }

        /// <summary>
        /// EmpresaId is copied from the static field here and sent as text; ClienteCompraId stays
        /// numeric. The session must exist, since its token is read outside any try.
        /// </summary>
        public VendedorDarPagoPorRechazadoWebService(int cliente_compra_id) : base()
        {
            this.ResultadoWebService = null;
            SetNameService("fenroza/vendedorDarPagoPorRechazado.php");
            AddParametroJson("EmpresaId", EmpresaId.ToString());
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("ClienteCompraId", cliente_compra_id);
        }

        /// <summary>
        /// Returns true only when the status is 200 and the parsed result reports success. A parsed
        /// failure is kept in ResultadoWebService; an exception clears it; a non-200 status leaves
        /// it unchanged.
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
