/*
 * Groups an order's products under one branch; SubTotal is derived on each read by adding Cantidad
 * times Precio over Productos.
 */
using System.Collections.ObjectModel;

namespace Fenroza.Lib.Model
{
   public class PedidoEnviadoSucursal
   {
      public int                         SucursalId     { get; set; }
      public string                      SucursalNombre { get; set; }
      public ObservableCollection<PedidoEnviadoProducto> Productos { get; set; }
      //------------------------------------------------------------------
      public PedidoEnviadoSucursal()
      {
         // Starts empty so SubTotal returns 0 before products are added; for 2 × 10.50 and 1 × 4
         // it gives 25.
         Productos = new ObservableCollection<PedidoEnviadoProducto>();
      }
      //------------------------------------------------------------------
      public decimal     SubTotal       { get { decimal total = 0; foreach (PedidoEnviadoProducto producto in  Productos) { total = total + (producto.Cantidad * producto.Precio); } return total; } }
      //------------------------------------------------------------------
   }
}
