using System.Collections.Generic;
using global::Fenroza.Lib.Model;

namespace NorraTia.Lib.Model
{
    /// <summary>
    /// Sucursal + de Productos.
    /// </summary>
    public class SucursalProductos
    {
        public SucursalProductos()
        {
            // Productos starts as an empty list so callers can add products without a null check.
            this.Productos = new List<Producto>();
        }

        /// <summary>
        /// El Id de la empresa en la que se creó la sucursal
        /// </summary>
        public int EmpresaId { get; set; }

        /// <summary>
        /// La descripción o siglas de la empresa en la que se creó la sucursal
        /// </summary>
        public string EmpresaNombre { get; set; }

        /// <summary>
        /// El Id de la sucursal
        /// </summary>
        public int SucursalId { get; set; }

        /// <summary>
        /// La descripción de la sucursal
        /// </summary>
        public string SucursalNombre { get; set; }

        public string SucursalIdentificacionConTipo { get; set; }
        /// <summary>
        /// La dirección de la sucursal
        /// </summary>
        public string SucursalDireccion { get; set; }

        /// <summary>
        /// El horario de trabajo de esta sucursal
        /// </summary>
        public string SucursalHorarioDeTrabajo { get; set; }

        /// <summary>
        /// El color que representa la marca distintiva de esta sucursal
        /// </summary>
        public string SucursalColor { get; set; }

        /// <summary>
        /// Coordinates, latitude and longitude are kept as text exactly as received; nothing here
        /// parses or validates them.
        /// </summary>
        public string SucursalCoordenadas { get; set; }

        /// <summary>
        /// La latitud de la sucursal
        /// </summary>
        public string SucursalLatitud { get; set; }

        /// <summary>
        /// La longitud de la sucursal
        /// </summary>
        public string SucursalLongitud { get; set; }

        /// <summary>
        /// Products offered by this branch, grouped with the branch data that describes them.
        /// </summary>
        public List<Producto> Productos { get; set; }
    }
}
