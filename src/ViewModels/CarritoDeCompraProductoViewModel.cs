/*
 * Wraps one product line of the cart for display and editing. Quantity changes come from the plus
 * and minus commands or from a quantity popup that calls back
 * EstablecerCantidadDeLaCompraDelProducto through ICantidadDelProducto. Each change writes the new
 * quantity to the model and then asks CarritoDeCompraViewModel.Current to recalculate, redraw and
 * save, or to remove the line when it drops to zero or below.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;
using Fenroza.Lib.Model;

namespace Fenroza.ViewModels
{
	public class CarritoDeCompraProductoViewModel : ViewModelBase, ICantidadDelProducto
    {
        CarritoDeCompraProducto carritoDeCompraProducto;

        public CarritoDeCompraProductoViewModel(CarritoDeCompraProducto carritoDeCompraProducto)
        {
            this.carritoDeCompraProducto = carritoDeCompraProducto;
        }

        public string Codigo
        {
            get { return carritoDeCompraProducto.Codigo; }
        }

        public string Nombre
        {
            get { return carritoDeCompraProducto.Nombre; }
        }

        public decimal Cantidad
        {
            get { return carritoDeCompraProducto.Cantidad; }
        }

        public decimal Precio
        {
            get { return carritoDeCompraProducto.Precio ; }
        }

        public string SourceFoto
        {
            get { return carritoDeCompraProducto.SourceFoto; }
        }

        public string UnidadMedidad
        {
            get { return carritoDeCompraProducto.UnidadMedida; }
        }

        public string ImagenDeStock
        {
            get { return carritoDeCompraProducto.ImagenDeStock; }
        }

        /// <summary>
        /// Drops a zero fraction from the quantity so whole amounts read cleanly: with '.' as
        /// separator 3.00 becomes "3" while 2.50 stays "2.50"; the result is followed by " x ", the
        /// currency symbol and the unit price with two decimals.
        /// </summary>
        public string CantidadAndPrecioUnitario
        {
            get 
            {
                string cantidad = Cantidad.ToString();

                string[] arreglo = cantidad.Split('.');

                if (arreglo.Length > 1)
                {
                    if (int.Parse(arreglo[1]) == 0)
                    {
                        cantidad = arreglo[0];
                    }   
                }

                return cantidad + " x " + carritoDeCompraProducto.MostrarPrecioTipoMonedaSimbolo + " " + Precio.ToString("N2");
            }
        }

        /// <summary>
        /// The line total comes from the model's GetSubTotal, not from Cantidad times Precio here.
        /// </summary>
        public string TotalPrecioConMoneda
        {
            get 
            {
                return carritoDeCompraProducto.MostrarPrecioTipoMonedaSimbolo + " " + carritoDeCompraProducto.GetSubTotal().ToString("N2");
            }
        }

        /// <summary>
        /// Width 40 when there is a photo and 0 otherwise, so the photo column collapses for
        /// products without one; IsVisibleFotoDelProducto uses the same test.
        /// </summary>
        public int WidthFotoDelProducto
        {
            get
            {
                if (!string.IsNullOrEmpty(SourceFoto))
                {
                    return 40;
                }

                return 0;
            }
        }

        public bool IsVisibleFotoDelProducto
        {
            get
            {
                if (!string.IsNullOrEmpty(SourceFoto))
                {
                    return true;
                }

                return false;
            }
        }

        public string IconAwesomeDelete
        {
            get
            {
                return "\uf00d";
            }
        }       

        public string IconAwesomeSumar
        {
            get
            {
                return "\uf055";
            }
        }     

        public string IconAwesomeRestar
        {
            get
            {
                return "\uf056";
            }
        }

        public ICommand CommandModificarCantidad
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await ModificarCantidadAsync();
                });
            }
        }

        /// <summary>
        /// Opens the quantity popup with this object as its ICantidadDelProducto and the current
        /// quantity as the starting value.
        /// </summary>
        async System.Threading.Tasks.Task ModificarCantidadAsync()
        {
            await PopupNavigation.Instance.PushAsync(new CantidadDeLaComraDelProductoPage(this, carritoDeCompraProducto.Cantidad));
        }

        public ICommand CommandEliminarProducto
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await EliminarProductoAsync();
                });
            }
        }

        /// <summary>
        /// Removal, total refresh, redraw and save are all done by the cart view model.
        /// </summary>
        async System.Threading.Tasks.Task EliminarProductoAsync()
        {
            await CarritoDeCompraViewModel.Current.EliminarProducto(carritoDeCompraProducto);
        }

        public ICommand CommandSumarProducto
        {
            get
            {
                return new DelegateCommand(async () =>
                {
					await SumarProductoAsync();
                });
            }
        }

		/// <summary>
		/// Adds exactly one unit with no upper limit, then recalculates, redraws and saves through
		/// the cart view model.
		/// </summary>
		async System.Threading.Tasks.Task SumarProductoAsync()
		{
			carritoDeCompraProducto.Cantidad = carritoDeCompraProducto.Cantidad + 1;
            await CarritoDeCompraViewModel.Current.RecalcularDatos();
		}

        public ICommand CommandRestarProducto
        {
            get
            {
                return new DelegateCommand(async () =>
                {
					await RestarProductoAsync();
                });
            }
        }

        /// <summary>
        /// NombreDelProducto, PrecioUnitarioDelProducto and TipoMonedaSimbolo are what the quantity
        /// popup reads to build its line total.
        /// </summary>
        public string NombreDelProducto
        {
            get
            {
                return carritoDeCompraProducto.Nombre;
            }
        }

        public decimal PrecioUnitarioDelProducto
        {
            get
            {
                return carritoDeCompraProducto.Precio;
            }
        }

        public string TipoMonedaSimbolo
        {
            get
            {
                return carritoDeCompraProducto.MostrarPrecioTipoMonedaSimbolo;
            }
        }

        /// <summary>
        /// Zero or negative quantities from the popup are ignored, leaving the line unchanged; a
        /// line is removed only by the delete or minus commands.
        /// </summary>
        public async System.Threading.Tasks.Task EstablecerCantidadDeLaCompraDelProducto(decimal cantidad)
        {
            if (cantidad > 0)
            {
                carritoDeCompraProducto.Cantidad = cantidad;
                await CarritoDeCompraViewModel.Current.RecalcularDatos();
            }
        }

        /// <summary>
        /// Subtracting from a quantity of 1 or less (e.g. 0.5 becomes -0.5) removes the line
        /// instead of keeping a non-positive amount; EliminarProducto then does its own
        /// recalculation and save.
        /// </summary>
        async System.Threading.Tasks.Task RestarProductoAsync()
        {
            carritoDeCompraProducto.Cantidad = carritoDeCompraProducto.Cantidad - 1;

			if (carritoDeCompraProducto.Cantidad <= 0)
			{
                CarritoDeCompraViewModel.Current.EliminarProducto(carritoDeCompraProducto);
			}
			else
			{
                await CarritoDeCompraViewModel.Current.RecalcularDatos();
			}
        }
    }
}
