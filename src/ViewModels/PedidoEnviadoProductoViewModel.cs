using System;
using System.Text.RegularExpressions;
using Fenroza.Lib.Model;

namespace Fenroza.ViewModels
{
    public class PedidoEnviadoProductoViewModel
    {
        private PedidoEnviadoProducto pedidoEnviadoProducto;

        public PedidoEnviadoProductoViewModel(PedidoEnviadoProducto pedidoEnviadoProducto)
        {
            this.pedidoEnviadoProducto = pedidoEnviadoProducto;
        }

        public string Nombre { get => pedidoEnviadoProducto.Nombre; }

        public string Codigo { get => pedidoEnviadoProducto.Codigo; }

        public decimal Cantidad { get => pedidoEnviadoProducto.Cantidad; }
        /// <summary>
        /// Decimal ToString keeps the stored scale and follows the current culture; only a point
        /// followed by zeros alone is stripped, so 2.00 becomes "2", 2.50 stays "2.50" and 1.05
        /// "1.05"; with a comma decimal separator nothing is stripped.
        /// </summary>
        public string CantidadFormateada { get => Regex.Replace(pedidoEnviadoProducto.Cantidad.ToString(), @"\.0+$", ""); }
        public string PrecioUnitarioFormateado { get => pedidoEnviadoProducto.Precio.ToString("N2"); }
        /// <summary>
        /// Line total is computed here, not read from the model: 3 x 1.50 shows "4.50".
        /// </summary>
        public string TotalRenglonFormateado { get => (pedidoEnviadoProducto.Cantidad * pedidoEnviadoProducto.Precio).ToString("N2"); }
    }
}
