/*
 * One company's part of the cart: it groups branch carts by SucursalId and sums their subtotals.
 * AddProducto sends a product to the branch with the same SucursalId, and builds that branch from
 * the product's sucursal data when none exists yet. EliminarProducto removes a row instance,
 * removes a branch left empty, and returns true so that CarritoDeCompra can remove this company in
 * turn. New branches and rows take MostrarPrecioTipoMonedaSimbolo from WebService.Empresa at the
 * moment they are created.
 */
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Fenroza.Lib.Model
{
    public class CarritoDeCompraEmpresa
    {
        public int EmpresaId { get; set; }
        public string EmpresaNombre { get; set; }
        public string EmpresaSourceLogo { get; set; }
        public ObservableCollection<CarritoDeCompraSucursal> Sucursales { get; set; }
        public string MostrarPrecioTipoMonedaSimbolo { get; set; }
        public bool IsReintentarEnvioPorWhatsApp { get; set; }
        public ResultadoEnvioCarritoDeCompraWebService ResultadoWebService { get; set; }
        public decimal MontoMinimoFacturadoCarritoDeCompra { get; set; }

        public CarritoDeCompraEmpresa()
        {
            // These start at zero and false, and nothing in this class changes
            // MontoMinimoFacturadoCarritoDeCompra or IsReintentarEnvioPorWhatsApp.
            MontoMinimoFacturadoCarritoDeCompra = decimal.Zero;
            Sucursales = new ObservableCollection<CarritoDeCompraSucursal>();
            IsReintentarEnvioPorWhatsApp = false;
        }

        /// <summary>
        /// Sums each branch's GetSubTotal; for example, branches at 10.50 and 4.00 give 14.50. A
        /// company with no branches gives 0.
        /// </summary>
        public decimal GetSubTotal()
        {
            decimal subTotal = 0;
            foreach (CarritoDeCompraSucursal carritoDeCompraSucursal in this.Sucursales)
            {
                subTotal += carritoDeCompraSucursal.GetSubTotal();
            }
            return subTotal;
        }

        /// <summary>
        /// Returns true as soon as some branch held the instance, and the search stops there. A
        /// branch left with no products is removed after the loop, because removing from Sucursales
        /// during enumeration would throw InvalidOperationException.
        /// </summary>
        internal bool EliminarProducto(CarritoDeCompraProducto carritoDeCompraProducto)
        {
            bool result = false;
            CarritoDeCompraSucursal carritoDeCompraSucursalForRemove = null;
            foreach (CarritoDeCompraSucursal carritoDeCompraSucursal in Sucursales)
            {
                if (carritoDeCompraSucursal.EliminarProducto(carritoDeCompraProducto))
                {
                    if (carritoDeCompraSucursal.Productos.Count == 0)
                    {
                        carritoDeCompraSucursalForRemove = carritoDeCompraSucursal;
                    }
                    result = true;
                    break;
                }
            }
            if (carritoDeCompraSucursalForRemove != null)
            {
                this.Sucursales.Remove(carritoDeCompraSucursalForRemove);
            }
            return result;
        }

        /// <summary>
        /// A product whose SucursalId matches an existing branch is merged into that branch.
        /// Otherwise a new branch is built from ProductoBuscadoSucursal, with cantidad defaulting
        /// to 1.
        /// </summary>
        internal void AddProducto(ProductoEnSucursalViewModel productoAdd, decimal cantidad = 1)
        {
            bool isExisteEnElCarrido = false;
            foreach (CarritoDeCompraSucursal carritoDeCompraSucursal in Sucursales)
            {
                if (carritoDeCompraSucursal.SucursalId.Equals(productoAdd.ProductoBuscadoSucursal.SucursalId))
                {
                    carritoDeCompraSucursal.AddProducto(productoAdd, cantidad);
                    isExisteEnElCarrido = true;
                    break;
                }
            }

            if (!isExisteEnElCarrido)
            {
                CarritoDeCompraSucursal carritoDeCompraSucursal = new CarritoDeCompraSucursal
                {
                    SucursalColor = productoAdd.ProductoBuscadoSucursal.SucursalColor,
                    SucursalDireccion = productoAdd.ProductoBuscadoSucursal.SucursalDireccion,
                    SucursalHorarioDeTrabajo = productoAdd.ProductoBuscadoSucursal.SucursalHorarioDeTrabajo,
                    SucursalId = productoAdd.ProductoBuscadoSucursal.SucursalId,
                    SucursalLatitud = productoAdd.ProductoBuscadoSucursal.SucursalLatitud,
                    SucursalLongitud = productoAdd.ProductoBuscadoSucursal.SucursalLongitud,
                    SucursalNombre = productoAdd.ProductoBuscadoSucursal.SucursalNombre,
                    SucursalSourceFoto = productoAdd.ProductoBuscadoSucursal.SucursalSourceFoto,
                    MostrarPrecioTipoMonedaSimbolo = WebService.Empresa.MostrarPrecioTipoMonedaSimbolo,
                };
                // The product is added before the branch joins Sucursales, so observers of the
                // collection never see an empty branch arrive.
                carritoDeCompraSucursal.AddProducto(productoAdd, cantidad);
                Sucursales.Add(carritoDeCompraSucursal);
            }
        }
    }
}
