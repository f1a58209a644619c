/*
 * Static checks for whether an email or an identification is already registered, each posting to
 * its own verifier endpoint through a shared helper. On a parsed 200 reply the helper returns the
 * server's IsOperacionExitosa. Otherwise it returns true and sets the static IsErrorConexion, so
 * callers must read that flag to tell a found value from a failed check.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class DatoYaRegistradoWebService
    {
        public static bool IsErrorConexion { get; set; }

        public static async Task<bool> Email(string email)
        {
            Service _service = new Service("verificador/isEmailYaRegistrado.php");
            _service.AddParametroJson("Email", email);            
            return await EnviarAndProcesarRespuesta(_service);
        }

        public static async Task<bool> Identificacion(int tipo_persona_id, string identificacion)
        {
            Service _service = new Service("verificador/isIdentificacionYaRegistrada.php");
            _service.AddParametroJson("Identificacion", identificacion.ToString());
            _service.AddParametroJson("TipoPersonaId", tipo_persona_id.ToString());
            
            return await EnviarAndProcesarRespuesta(_service);
        }

        private static async Task<bool> EnviarAndProcesarRespuesta(Service service)
        {
            // Reset at the start of every call; because it is static, concurrent checks share this
            // one flag.
            IsErrorConexion = false;
            WebService ws = new WebService(service);
            await ws.SendPostJsonAsync();
            if (ws.StatusCodeIs200())
            {
                try
                {
                    // A null reply throws on the property read below, is caught, and falls through
                    // to the error path.
                    ResultadoWebService respuesta = JsonConvert.DeserializeObject<ResultadoWebService>(ws.GetHttpRespuesta().Content);
                    if (respuesta.IsOperacionExitosa)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached on a non-200 status or a parse failure; a send that throws is not caught in
            // this method and propagates instead.
            IsErrorConexion = true;
            return true;
        }
    }
}
