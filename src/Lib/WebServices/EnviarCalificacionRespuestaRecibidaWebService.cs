/*
 * Posts a rating for a received reply and records whether the server accepted it. Enviar builds a
 * fresh request from the view model's ids and the session token, sends it, and sets IsEnviado only
 * for a 200 response that reports success.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class EnviarCalificacionRespuestaRecibidaWebService : WebService
    {
        private RespuestaRecibidaDelMensajeEnviadoViewModel respuestaRecibidaDelMensajeEnviadoViewModel;
        private bool _IsEnviado;

        public EnviarCalificacionRespuestaRecibidaWebService(
                RespuestaRecibidaDelMensajeEnviadoViewModel respuestaRecibidaDelMensajeEnviadoViewModel
            ) : base()
        {
            this.respuestaRecibidaDelMensajeEnviadoViewModel = respuestaRecibidaDelMensajeEnviadoViewModel;
            this._IsEnviado = false;
        }

        internal async Task Enviar()
        {
            // Reset first so a failed or rejected resend does not keep an earlier true.
            this._IsEnviado = false;
            // A fresh Service on each call lets Enviar run again without adding the same Hashtable
            // keys twice.
            SetNameService("fenroza/enviarCalificacionDeRespuestaRecibida.php");
            AddParametroJson("ReclamoOrSugerenciaId", respuestaRecibidaDelMensajeEnviadoViewModel.ReclamoOrSugerenciaId.ToString());
            AddParametroJson("TipoDeCalificacionId", respuestaRecibidaDelMensajeEnviadoViewModel.TipoDeCalificacionId.ToString());
            // UserSesion.userSesion must be set, or this line throws.
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            await SendPostJsonAsync();
            if (StatusCodeIs200())
            {
                // There is no try block here, so a body that does not deserialize into a result
                // throws out of Enviar.
                var resultado = JsonConvert.DeserializeObject<ResultadoWebService>(GetHttpRespuesta().Content);
                if (resultado.IsOperacionExitosa)
                {
                    this._IsEnviado = true;
                }
            }
        }

        internal bool IsEnviado
        {
            get
            {
                return _IsEnviado;
            }
        }
    }
}
