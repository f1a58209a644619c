/*
 * Sub-line under a product line (LineaId), with a code, a name and an active flag.
 */
namespace Fenroza.Lib.Model
{
   public class SubLinea
   {
      public int    Id       { get; set; }
      public int    LineaId  { get; set; }
      public string Nombre   { get; set; }
      public string Codigo   { get; set; }
      public bool   IsActiva { get; set; }
      //------------------------------------------------------------------
      public SubLinea()
      {
         // New instances have no id or line yet and start active.
         Id        = 0;
         LineaId   = 0;
         IsActiva  = true;
      }
      //------------------------------------------------------------------
      public override string ToString()
      {
         // Text-rendering controls show Nombre, which stays null until set.
         return Nombre;
      }
      //------------------------------------------------------------------
   }
}
