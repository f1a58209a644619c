/*
 * Currency type with a name and a symbol; ToString returns Nombre, so text-rendering controls show
 * the name, not the symbol.
 */
namespace Fenroza.Lib.Model
{
   public class TipoMoneda
   {
      public int     Id          { get; set; }
      public string  Nombre      { get; set; }
      public string  Simbolo     { get; set; }
      //------------------------------------------------------------------
      public override string ToString()
      {
         return Nombre;
      }
      //------------------------------------------------------------------
   }
}
