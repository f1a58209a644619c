namespace Fenroza.Lib.Model
{
   /// <summary>
   /// Has the same shape as a search-result branch, reused for favourites.
   /// </summary>
   public class ProductoFavoritoSucursal : ProductoBuscadoSucursal
   {
   }
}
