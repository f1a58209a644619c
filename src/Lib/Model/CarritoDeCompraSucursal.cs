/*
 * Holds one branch's cart rows, keyed by product code when added: a repeated code raises Cantidad
 * instead of adding a second row. The subtotal sums the row totals. Removal goes by instance,
 * which lets CarritoDeCompraEmpresa tell whether this branch held the row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;

namespace Fenroza.Lib.Model
{
    public class CarritoDeCompraSucursal
    {
        public int SucursalId { get; set; }
        public string SucursalNombre { get; set; }
        public string SucursalSourceFoto { get; set; }
        public string SucursalDireccion { get; set; }
        public double SucursalLatitud { get; set; }
        public double SucursalLongitud { get; set; }
        public string SucursalHorarioDeTrabajo { get; set; }
        public string SucursalColor { get; set; }
        public ObservableCollection<CarritoDeCompraProducto> Productos { get; set; }
        public string MostrarPrecioTipoMonedaSimbolo { get; set; }

        public CarritoDeCompraSucursal()
        {
            Productos = new ObservableCollection<CarritoDeCompraProducto>();
        }

        /// <summary>
        /// Adds each row's Cantidad × Precio; for example, rows of 2 × 3.00 and 1 × 4.50 give
        /// 10.50, and an empty branch gives 0.
        /// </summary>
        public decimal GetSubTotal()
        {
            decimal subTotal = 0;
            foreach (CarritoDeCompraProducto carritoDeCompraProducto in this.Productos)
            {
                subTotal += carritoDeCompraProducto.GetSubTotal();
            }
            return subTotal;
        }

        /// <summary>
        /// Contains and Remove compare with Equals, which CarritoDeCompraProducto does not
        /// override. Only the very same row instance matches, and a copy with equal fields returns
        /// false.
        /// </summary>
        internal bool EliminarProducto(CarritoDeCompraProducto carritoDeCompraProducto)
        {
            if (Productos.Contains(carritoDeCompraProducto))
            {
                Productos.Remove(carritoDeCompraProducto);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Codigo is matched against productoAdd.ProductoCodigo. An existing row keeps its original
        /// Precio and only gains cantidad, so adding 2 and then 3 gives Cantidad 5. A negative
        /// cantidad is added as given.
        /// </summary>
        internal void AddProducto(ProductoEnSucursalViewModel productoAdd, decimal cantidad = 1)
        {
            bool isExisteEnElCarrido = false;
            foreach (CarritoDeCompraProducto carritoDeCompraProducto in Productos)
            {
                if (carritoDeCompraProducto.Codigo.Equals(productoAdd.ProductoCodigo))
                {
                    carritoDeCompraProducto.Cantidad += cantidad;
                    isExisteEnElCarrido = true;
                    break;
                }
            }

            if (!isExisteEnElCarrido)
            {
                Productos.Add(new CarritoDeCompraProducto
                {
                    Cantidad = cantidad,
                    Nombre = productoAdd.ProductoBuscadoViewModel.Nombre,
                    Codigo = productoAdd.ProductoBuscadoViewModel.Codigo,
                    Precio = productoAdd.ProductoBuscadoSucursal.Precio,
                    SourceFoto = productoAdd.ProductoBuscadoViewModel.SourceFoto,
                    ImagenDeStock = productoAdd.ProductoBuscadoViewModel.ImagenDeStock,
                    MostrarPrecioTipoMonedaSimbolo = WebService.Empresa.MostrarPrecioTipoMonedaSimbolo
                });
            }
        }
    }
}
