/*
 * Drives a popup for entering a purchase quantity for one product: it shows the product name and a
 * live line total, and on accept closes the popup and hands the quantity back to the
 * ICantidadDelProducto owner, while cancel only closes it.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
	public class CantidadDeLaComraDelProductoViewModel : ViewModelBase
    {
        ICantidadDelProducto cantidadDelProducto;
        decimal _Cantidad;

        public string NombreDelProducto
        {
            get { return cantidadDelProducto.NombreDelProducto; }
        }

        public decimal Cantidad
        {
            get { return _Cantidad; }
            // Also raises TotalGeneral, since that text is computed from Cantidad on every read.
            set 
            {
                _Cantidad = value;
                RaisePropertyChanged("Cantidad");
                RaisePropertyChanged("TotalGeneral");
            }
        }

        /// <summary>
        /// With Cantidad 3, unit price 2.5 and symbol "$" this reads "3 x $ 2.50 = 7.50"
        /// (two-decimal formatting per current culture); Cantidad itself is printed unformatted.
        /// </summary>
        public string TotalGeneral
        {
            get
            {
                return Cantidad.ToString() + " x " + cantidadDelProducto.TipoMonedaSimbolo + " " + cantidadDelProducto.PrecioUnitarioDelProducto.ToString("N2")
                    + " = " + (cantidadDelProducto.PrecioUnitarioDelProducto * Cantidad).ToString("N2");
            }
        }

        public ICommand CommandAceptar { get; set; }

        public ICommand CommandCancelar { get; set; }

        public CantidadDeLaComraDelProductoViewModel(ICantidadDelProducto cantidadDelProducto, decimal cantidad)
        {
            this.Cantidad = cantidad;
            this.cantidadDelProducto = cantidadDelProducto;

            CommandAceptar = new Command(async () =>
            {
                await AceptarAsync();
            });

            CommandCancelar = new Command(async () =>
            {
                await CancelarAsync();
            });
        }

        async System.Threading.Tasks.Task CancelarAsync()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// The popup is closed before the owner applies the quantity, so any cart redraw the owner
        /// triggers happens after the popup is gone.
        /// </summary>
        async System.Threading.Tasks.Task AceptarAsync()
        {
            await PopupNavigation.Instance.PopAsync(true);

            await cantidadDelProducto.EstablecerCantidadDeLaCompraDelProducto(Cantidad);
        }

    }
}
