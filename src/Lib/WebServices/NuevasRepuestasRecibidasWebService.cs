/*
 * Asks the server for received replies that have not been rated yet and passes any it finds to the
 * supplied handler.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class NuevasRepuestasRecibidasWebService : WebService
    {
        private IRepuestasRecibidasDeMensajesEnviados RepuestasRecibidasDeMensajesEnviados;

        public NuevasRepuestasRecibidasWebService( IRepuestasRecibidasDeMensajesEnviados repuestasRecibidasDeMensajesEnviados ) : base()
        {
            this.RepuestasRecibidasDeMensajesEnviados = repuestasRecibidasDeMensajesEnviados;
        }

        /// <summary>
        /// Builds a fresh Service on each call, so Buscar can run repeatedly. The handler runs only
        /// for a non-empty list. Every exception is swallowed, including a missing session and any
        /// thrown by VisualizarRespuestasRecibidas, since that call sits inside the try.
        /// </summary>
        internal async Task Buscar()
        {
            try
            {
                SetNameService("fenroza/repuestasRecibidasSinCalificar.php");
                AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var resultado = JsonConvert.DeserializeObject<List<RespuestaRecibidaDelMensajeEnviado>>(
                                            GetHttpRespuesta().Content);
                    if (resultado != null && resultado.Count > 0)
                    {
                        this.RepuestasRecibidasDeMensajesEnviados.VisualizarRespuestasRecibidas(resultado);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }
    }
}
