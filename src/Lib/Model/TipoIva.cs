/*
 * VAT type of a country, with a percentage and a display name.
 */
namespace Fenroza.Lib.Model
{
   public class TipoIva
   {
      public int      Id           { get; set; }
      public int     PaisId       { get; set; }
      public string   Nombre       { get; set; }
      public decimal  Porcentaje   { get; set; }
      //------------------------------------------------------------------
      public TipoIva()
      {
         // Defaults give id 0, no country, an empty name and 0 percent, so an unset instance shows
         // as blank text.
         Id          = 0;
         PaisId     = 0;
         Nombre      = "";
         Porcentaje  = 0;
      }
      //------------------------------------------------------------------
      public override string ToString()
      {
         return Nombre;
      }
      //------------------------------------------------------------------
   }
}
