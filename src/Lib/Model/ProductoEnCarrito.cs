/*
 * Cart line that wraps one Producto and a quantity. Name, image and prices are read through the
 * wrapped product on each access, so later changes to that product show up in the cart.
 */
namespace Fenroza.Lib.Model
{
   public class ProductoEnCarrito
   {
      /// <summary>
      /// Must not be null, since every derived property dereferences it.
      /// </summary>
      private Producto producto;
      //------------------------------------------------------------------
      public int     ProductoId                         { get { return producto.Id; } }
      public int     Cantidad                           { get; set; }
      public string  Imagen                             { get { return producto.Imagen; } }
      public string  Nombre                             { get { return producto.Nombre; } }
      public string  CantidadPorPrecioUnitario          { get { return Cantidad.ToString() + " x " + producto.PrecioConFormato; } }
      public string  TotalRenglonConMoneda              { get { return "Bs. " + TotalRenglonConIva.ToString("N2"); } }
      /// <summary>
      /// Price with VAT times quantity: 116 × 3 = 348, which TotalRenglonConMoneda shows as "Bs.
      /// 348.00".
      /// </summary>
      public decimal TotalRenglonConIva                 { get { return producto.PrecioUnitarioConIva * this.Cantidad; } }
      //------------------------------------------------------------------
      public decimal getPrecioUnitarioSinIva()
      {
         return producto.Precio;
      }
      //------------------------------------------------------------------
      public ProductoEnCarrito(Producto producto)
      {
         this.producto = producto;
         // A new line starts at one unit, and SumarUno adds one per repeat.
         Cantidad      = 1;
      }
      //------------------------------------------------------------------
      internal void SumarUno()
      {
         this.Cantidad = this.Cantidad + 1;
      }
      //------------------------------------------------------------------
   }
}
