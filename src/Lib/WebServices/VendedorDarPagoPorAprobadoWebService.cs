/*
 * Marks a client purchase's payment as approved on the server and reports whether it succeeded.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class VendedorDarPagoPorAprobadoWebService : WebService
    {
        public ResultadoWebService ResultadoWebService { get; set; }

        /// <summary>
        /// EmpresaId is read from the static field now and sent as a string, while ClienteCompraId
        /// is sent as a number.
        /// </summary>
        public VendedorDarPagoPorAprobadoWebService(int cliente_compra_id) : base()
        {
            this.ResultadoWebService = null;
            SetNameService("fenroza/vendedorDarPagoPorAprobado.php");
            AddParametroJson("EmpresaId", EmpresaId.ToString());
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("ClienteCompraId", cliente_compra_id);
        }

        /// <summary>
        /// True only for a 200 response whose result is non-null and successful. On a false outcome
        /// the parsed result stays in ResultadoWebService for the caller to inspect. After an
        /// exception it is null. After a non-200 status it keeps its earlier value.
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
                    } else
                    {
                        return false;
                    }
                } else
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
