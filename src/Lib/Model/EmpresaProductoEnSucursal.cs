/*
 * Per-branch record of a company product with no logic: Stock and PromedioDeVentaDiario are ints,
 * Costo and Precio are decimals, and IsActivo is a flag.
 */
namespace Fenroza.Lib.Model
{
    public class EmpresaProductoEnSucursal
    {
        public int ProductoEnDeliveryId { get; set; }
        public int EmpresaId { get; set; }
        public int SucursalId { get; set; }
        public string SucursalNombre { get; set; }
        public int Codigo { get; set; }
        public int PromedioDeVentaDiario { get; set; }
        public int Stock { get; set; }
        public decimal Costo { get; set; }
        public decimal Precio { get; set; }
        public bool IsActivo { get; set; }
    }
}
