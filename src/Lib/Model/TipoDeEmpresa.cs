/*
 * Company type option; ToString returns Nombre, so controls that render it as text show the name.
 */
namespace Fenroza.Lib.Model
{
   public class TipoDeEmpresa
   {
      public int      Id          { get; set; }
      public string   Nombre      { get; set; }
      //------------------------------------------------------------------
      public override string ToString()
      {
         return Nombre;
      }
      //------------------------------------------------------------------
   }
}
