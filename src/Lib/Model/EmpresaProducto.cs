/*
 * Company product with per-branch entries; Codigo is an int here, the same type as
 * EmpresaProductoEnSucursal.Codigo.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class EmpresaProducto
    {
        public int EmpresaId { get; set; }
        public int Codigo { get; set; }
        public string SourceFoto { get; set; }
        public string Nombre { get; set; }
        public string Codbarra { get; set; }
        public int TipoIvaId { get; set; }
        public string TipoIvaNombre { get; set; }
        public int StockGlobal { get; set; }
        /// <summary>
        /// PrecioMasBajo, PrecioMasAlto and StockGlobal are stored values; nothing here derives
        /// them from ProductoEnSucursales.
        /// </summary>
        public decimal PrecioMasBajo { get; set; }
        public decimal PrecioMasAlto { get; set; }
        public List<EmpresaProductoEnSucursal> ProductoEnSucursales { get; set; }

        /// <summary>
        /// ProductoEnSucursales starts as an empty list.
        /// </summary>
        public EmpresaProducto()
        {
            EmpresaId = 0;
            ProductoEnSucursales = new List<EmpresaProductoEnSucursal>();
        }
    }
}
