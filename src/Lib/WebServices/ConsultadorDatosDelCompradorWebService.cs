/*
 * Fetches the session client's buyer data and keeps it in DatosDelComprador. The class has no
 * access modifier, so it is internal to its assembly. The property is null until Consultar
 * succeeds and is cleared again on an exception; a non-200 reply leaves it as it was.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    class ConsultadorDatosDelCompradorWebService : WebService
    {
        public ConsultadorDatosDelCompradorWebService() : base("")
        {
            DatosDelComprador = null;
            SetNameService("fenroza/consultarDatosDelComprador.php");
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
        }

        public DatosDelComprador DatosDelComprador { get; set; }

        /// <summary>
        /// Obtenemos los datos del comprador
        /// </summary>
        public async Task Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    DatosDelComprador = JsonConvert.DeserializeObject<DatosDelComprador>(GetHttpRespuesta().Content);
                }
            }
            catch (Exception)
            {
                DatosDelComprador = null;
            }
        }
    }
}
