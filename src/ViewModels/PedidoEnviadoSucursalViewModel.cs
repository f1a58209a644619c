/*
 * Wraps one PedidoEnviadoSucursal for display, exposing its SucursalNombre, its SubTotal formatted
 * with N2, and a list of PedidoEnviadoProductoViewModel items built once in the constructor.
 */
using System.Collections.ObjectModel;
using Fenroza.Lib.Model;

namespace Fenroza.ViewModels
{
    public class PedidoEnviadoSucursalViewModel
    {
        public ObservableCollection<PedidoEnviadoProductoViewModel> Productos;
        private PedidoEnviadoSucursal pedidoEnviadoSucursal;

        public PedidoEnviadoSucursalViewModel(PedidoEnviadoSucursal pedidoEnviadoSucursal)
        {
            this.pedidoEnviadoSucursal = pedidoEnviadoSucursal;
            Productos = new ObservableCollection<PedidoEnviadoProductoViewModel>();

            // The list is copied once here, so later changes to the model's Productos are not
            // reflected in this collection.
            foreach(var item in pedidoEnviadoSucursal.Productos)
            {
                Productos.Add(new PedidoEnviadoProductoViewModel(item));
            }
        }

        public string SucursalNombre { get => pedidoEnviadoSucursal.SucursalNombre; }
        public string SubTotalFormateado { get => pedidoEnviadoSucursal.SubTotal.ToString("N2"); }
    }
}
