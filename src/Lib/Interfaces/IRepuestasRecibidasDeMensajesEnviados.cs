/*
 * Contract receiving a List of RespuestaRecibidaDelMensajeEnviado, plus a parameterless
 * CerrarPopupPageAsync that returns void, so callers cannot await it.
 */
using Fenroza.Lib.Model;
using System.Collections.Generic;

namespace Fenroza.Lib.Interfaces
{
    public interface IRepuestasRecibidasDeMensajesEnviados
    {
        void VisualizarRespuestasRecibidas(List<RespuestaRecibidaDelMensajeEnviado> repuestasRecibidas);
        void CerrarPopupPageAsync();
    }
}
