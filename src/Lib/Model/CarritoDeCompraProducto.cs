/*
 * One cart row: TotalRenglon and GetSubTotal both compute Cantidad times Precio on each read, for
 * example 3 × 2.50 = 7.50.
 */
namespace Fenroza.Lib.Model
{
    public class CarritoDeCompraProducto
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public decimal Precio { get; set; }
        public string SourceFoto { get; set; }
        public decimal Cantidad { get; set; }
        public string UnidadMedida { get; set; }
        public string ImagenDeStock { get; set; }
        public decimal TotalRenglon { get { return Cantidad * Precio; } }
        public string MostrarPrecioTipoMonedaSimbolo { get; set; }

        /// <summary>
        /// New rows start at Cantidad 1, Precio 0 and UnidadMedida "Unid", so a row with no price
        /// adds 0 to every subtotal.
        /// </summary>
        public CarritoDeCompraProducto()
        {
            Cantidad = decimal.One;
            Precio = decimal.Zero;
            UnidadMedida = "Unid";
        }

        public decimal GetSubTotal()
        {
            return Cantidad * Precio;
        }
    }
}
