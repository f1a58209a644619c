/*
 * Stock record of a product at one Sucursal, with cost, price, a daily sales average and the
 * fields for the price's currency.
 */
namespace Fenroza.Lib.Model
{
    public class InventarioProducto
    {
        public int Id { get; set; }
        public int ProductoId { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string SourceFoto { get; set; }
        public int SucursalId { get; set; }
        public string SucursalNombre { get; set; }
        public string LineaNombre { get; set; }
        public string SubLineaNombre { get; set; }
        public bool IsExento { get; set; }
        public bool IsActivo { get; set; }
        /// <summary>
        /// Stock is a decimal here, while EmpresaProductoEnSucursal keeps Stock as an int.
        /// </summary>
        public decimal Stock { get; set; }
        public decimal Costo { get; set; }
        public decimal Precio { get; set; }
        public bool IsEstablecerPrecioTipoMonedaEmpresa { get; set; }
        public int EstablecerPrecioTipoMonedaId { get; set; }
        public string TipoMonedaPrecioNombre { get; set; }
        public decimal PromedioDeVentaDiario { get; set; }

        /// <summary>
        /// Ids start at 0, TipoMonedaPrecioNombre is empty, IsExento is false and IsActivo is true.
        /// IsEstablecerPrecioTipoMonedaEmpresa starts true, and EstablecerPrecioTipoMonedaId is
        /// left at 0.
        /// </summary>
        public InventarioProducto()
        {
            this.Id = 0;
            this.ProductoId = 0;
            this.SucursalId = 0;
            this.EstablecerPrecioTipoMonedaId = 0;
            this.TipoMonedaPrecioNombre = "";
            this.IsExento = false;
            this.IsActivo = true;
            this.IsEstablecerPrecioTipoMonedaEmpresa = true;
        }
    }
}
