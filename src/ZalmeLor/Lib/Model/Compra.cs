using System.Collections.Generic;
using System.Threading.Tasks;
using global::Fenroza.Lib.Model;

namespace ZalmeLor.Lib.Model
{
    /// <summary>
    /// Un objeto que representa una compra determinada.
    /// </summary>
    public class Compra
    {
        /// <summary>
        /// Both lists start empty so AddPago and AddProducto can append right away.
        /// </summary>
        public Compra()
        {
            this.pagos = new List<CompraPago>();
            this.productos = new List<CompraProducto>();
        }

        /// <summary>
        /// La sucursal en la cual se está haciendo la compra.
        /// </summary>
        public int SucursalId { get; set; }
        /// <summary>
        /// El ID del cliente del sistema.
        /// </summary>
        public int ClienteId { get; set; }
        /// <summary>
        /// La dirección de envío.
        /// </summary>
        public string DireccionDeEnvio { get; set; }
        /// <summary>
        /// Datos de tipo de moneda, cantidad y fecha de los pagos.
        /// </summary>
        public List<CompraPago> pagos;
        /// <summary>
        /// La lista de productos.
        /// </summary>
        public List<CompraProducto> productos;

        /// <summary>
        /// Marks that the buyer picks up the order at the branch.
        /// </summary>
        public bool IsRetiroPersonal { get; set; }

        internal void AddPago(CompraPago compraPago)
        {
            pagos.Add(compraPago);
        }

        internal void AddProducto(CompraProducto compraProducto)
        {
            productos.Add(compraProducto);
        }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
        internal async Task<bool> Enviar()
        {
            return true;
        }
    }
}
