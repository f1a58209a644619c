/*
 * Complaint or suggestion type; Orden is a stored number, and nothing here sorts by it.
 */
namespace Fenroza.Lib.Model
{
   public class TipoDeReclamoOrSugerencia
   {
      public int     Id          { get; set; }
      public string  Nombre      { get; set; }
      public int     Orden       { get; set; }
      //------------------------------------------------------------------
   }
}
