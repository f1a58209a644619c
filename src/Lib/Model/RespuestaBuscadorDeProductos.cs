/*
 * Search response listing products plus the directories their photo names are relative to.
 * EstablecerSourceInFotos turns those names into full paths for products and, through each
 * product, for its branches.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class RespuestaBuscadorDeProductos : ResultadoWebService
   {
      public string                 DirectorioFotosProductos  { get; set; }
      public string                 DirectorioFotosSucursales { get; set; }
      public List<ProductoBuscado>  Productos                { get; set; }
      //------------------------------------------------------------------
      public RespuestaBuscadorDeProductos()
      {
         this.Productos = new List<ProductoBuscado>();
      }
      //------------------------------------------------------------------
      internal void EstablecerSourceInFotos()
      {
         // Rewrites values in place, so a second call prepends the directories again.
         foreach (ProductoBuscado productoBuscado in this.Productos)
         {
            // Empty or null names are left alone: "" stays "", while "p.jpg" becomes
            // DirectorioFotosProductos + "p.jpg".
            if (!string.IsNullOrEmpty(productoBuscado.SourceFoto))
            {
               productoBuscado.SourceFoto = DirectorioFotosProductos + productoBuscado.SourceFoto;
            }

            productoBuscado.EstablecerSourceInFotosSucursales(DirectorioFotosSucursales);
         }
      }
      //------------------------------------------------------------------
   }
}
