/*
 * Reply received for a sent complaint or suggestion: the sent message and its answer, their dates
 * as strings, and the rating types offered.
 */
using System.Collections.Generic;
namespace Fenroza.Lib.Model
{
   public class RespuestaRecibidaDelMensajeEnviado
   {
      public int     ReclamoOrSugerenciaId            { get; set; }
      public string  EmpresaSourceLogo                { get; set; }
      public string  Asunto                           { get; set; }
      public string  Descripcion                      { get; set; }
      public string  RespuestaRecibida                { get; set; }
      public string  RespuestaNumeroDe                { get; set; }
      public string  FechaDeRespuesta                 { get; set; }
      public string  FechaDelMensaje                  { get; set; }
      /// <summary>
      /// Not initialized here, so it stays null unless whoever builds the object fills it.
      /// </summary>
      public List<TipoDeCalificacion> Calificaciones  { get; set; }
      //------------------------------------------------------------------
   }
}
