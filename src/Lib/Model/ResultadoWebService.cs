/*
 * Base for web service results: status flags, a message, an affected id and an untyped payload.
 */
namespace Fenroza.Lib.Model
{
   public class ResultadoWebService
   {
      public bool   IsOperacionExitosa          { get; set; }
      public bool   IsServicioEnMantenimiento   { get; set; }
      public bool   IsRequiereActualizacionApp  { get; set; }
      public string Mensaje                     { get; set; }
      public int    IdAfectado                  { get; set; }
      /// <summary>
      /// Left null by the constructor; callers must cast it to the type they expect.
      /// </summary>
      public object Datos                       { get; set; }
      //------------------------------------------------------------------
      public ResultadoWebService()
      {
         // A fresh result reads as failed, with an empty message, until the response sets these
         // values.
         IsOperacionExitosa          = false;
         IsServicioEnMantenimiento   = false;
         IsRequiereActualizacionApp  = false;
         Mensaje                     = "";
         IdAfectado                  = 0;
      }
      //------------------------------------------------------------------
   }
}
