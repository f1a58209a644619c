/*
 * Person type with a prefix and a name; ToString returns only Nombre, so Prefijo does not appear
 * in text displays.
 */
namespace Fenroza.Lib.Model
{
   public class TipoPersona
   {
      public int     Id      { get; set; }
      public string  Prefijo { get; set; }
      public string  Nombre  { get; set; }
      //------------------------------------------------------------------
      public override string ToString()
      {
         return Nombre;
      }
      //------------------------------------------------------------------
   }
}
