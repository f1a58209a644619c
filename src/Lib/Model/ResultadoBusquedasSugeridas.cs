/*
 * Web service result carrying suggested searches on top of the shared success, maintenance and
 * message fields.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class ResultadoBusquedasSugeridas : ResultadoWebService
   {
      public List<BusquedaSugerida> BusquedasSugeridas { get; set; }
      //------------------------------------------------------------------
      public ResultadoBusquedasSugeridas()
      {
         // Starts empty so callers can loop without a null check.
         this.BusquedasSugeridas = new List<BusquedaSugerida>();
      }
      //------------------------------------------------------------------
   }
}
