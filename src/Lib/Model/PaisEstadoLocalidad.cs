/*
 * Locality record tied to a state by PaisEstadoId; ToString returns Nombre, so text-rendering
 * controls show the locality name.
 */
namespace Fenroza.Lib.Model
{
   public class PaisEstadoLocalidad
   {
      public int    Id           { get; set; }
      public int    PaisEstadoId { get; set; }
      public string Nombre       { get; set; }
      //------------------------------------------------------------------
      public override string ToString()
      {
         return Nombre;
      }
   }
}
