/*
 * Root of a three-level cart: Empresas hold CarritoDeCompraSucursal groups, which hold product
 * rows. Removal works top-down: each company is asked to drop the product, and a company left with
 * no Sucursales is then removed from the cart. Every level uses ObservableCollection, so each
 * removal raises change notifications for bound views.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenroza.Lib.Model
{
    public class CarritoDeCompra
    {
        public string ClienteTokenSecurity { get; set; }
        public ObservableCollection<CarritoDeCompraEmpresa> Empresas { get; set; }

        public CarritoDeCompra()
        {
            Empresas = new ObservableCollection<CarritoDeCompraEmpresa>();
        }

        /// <summary>
        /// The search stops at the first company that reports the row removed. The emptied company
        /// is removed after the loop because changing Empresas while enumerating it would throw.
        /// </summary>
        public void EliminarProducto(CarritoDeCompraProducto carritoDeCompraProducto)
        {
            CarritoDeCompraEmpresa CarritoDeCompraEmpresaForRemove = null;
            foreach (CarritoDeCompraEmpresa carritoDeCompraEmpresa in Empresas)
            {
                if (carritoDeCompraEmpresa.EliminarProducto(carritoDeCompraProducto))
                {
                    if (carritoDeCompraEmpresa.Sucursales.Count == 0)
                    {
                        CarritoDeCompraEmpresaForRemove = carritoDeCompraEmpresa;
                        break;
                    }
                    break;
                }
            }
            if(CarritoDeCompraEmpresaForRemove != null)
            {
                Empresas.Remove(CarritoDeCompraEmpresaForRemove);
            }
        }

        /// <summary>
        /// Matching uses Equals, which CarritoDeCompraEmpresa does not override, so only the same
        /// instance is removed. An instance that is not in the cart leaves it unchanged.
        /// </summary>
        public void EliminarCarritoDeCompraEmpresa(CarritoDeCompraEmpresa carritoDeCompraEmpresa)
        {
            CarritoDeCompraEmpresa existe = null;
            foreach (CarritoDeCompraEmpresa item in Empresas)
            {
                if (item.Equals(carritoDeCompraEmpresa))
                {
                    existe = item;
                    break;
                }
            }

            if (existe != null)
            {
                Empresas.Remove(existe);
            }
        }
    }
}
