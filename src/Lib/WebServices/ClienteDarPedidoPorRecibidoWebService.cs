/*
 * Posts an order id with the session token and reports whether the server answered with a
 * successful operation. EnviarAprobacion returns true only for a 200 reply whose parsed
 * ResultadoWebService has IsOperacionExitosa set. The parsed reply stays in ResultadoWebService,
 * so a caller can inspect it after a false result.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class ClienteDarPedidoPorRecibidoWebService : WebService
    {
        public ClienteDarPedidoPorRecibidoWebService(int cliente_compra_id) : base("")
        {
            ResultadoWebService = null;
            SetNameService("fenroza/clienteDarPedidoPorRecibido.php");
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("ClienteCompraId", cliente_compra_id);
        }

        public ResultadoWebService ResultadoWebService { get; set; }
        public async Task<bool> EnviarAprobacion()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    ResultadoWebService= JsonConvert.DeserializeObject<ResultadoWebService>(GetHttpRespuesta().Content);
                    if (ResultadoWebService!=null && ResultadoWebService.IsOperacionExitosa)
                    {
                        return true;
                    }
                    
                }
            }
            catch (Exception)
            {
                // After an exception the property is cleared, while a non-200 reply leaves it at
                // its previous value, which is null on a first call.
                ResultadoWebService = null;
            }
            
            return false;
        }
    }
}
