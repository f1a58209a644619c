/*
 * Favorites response carrying photo directories and products; unlike RespuestaBuscadorDeProductos,
 * it has no step that joins the directories onto photo names.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class RespuestaProductosFavoritos : ResultadoWebService
   {
      public string                 DirectorioFotosProductos   { get; set; }
      public string                 DirectorioFotosSucursales  { get; set; }
      public List<ProductoFavorito> Productos                 { get; set; }
      //------------------------------------------------------------------
      public RespuestaProductosFavoritos()
      {
         // Starts empty so a response without products can still be iterated.
         this.Productos = new List<ProductoFavorito>();
      }
      //------------------------------------------------------------------
   }
}
