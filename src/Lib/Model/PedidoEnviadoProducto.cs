/*
 * One ordered product line; Cantidad is a decimal, so fractional quantities pass straight into the
 * branch subtotal.
 */
namespace Fenroza.Lib.Model
{
   public class PedidoEnviadoProducto
   {
      public int         EmpresaId { get; set; }
      public string      Codigo    { get; set; }
      public string      Nombre    { get; set; }
      public decimal     Precio    { get; set; }
      public decimal     Cantidad  { get; set; }
   }
}
