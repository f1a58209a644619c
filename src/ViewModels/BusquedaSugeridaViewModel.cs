/*
 * Wraps one suggested search for a suggestion list, exposing its text, a glyph chosen from its
 * kind flags, and a currency-formatted price only when the price is positive. Choosing the
 * suggestion copies its text into the home search box of TiendaOnlineViewModel.Current and then
 * starts a product search there with the suggestion's product code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
	public class BusquedaSugeridaViewModel : ViewModelBase
    {
        BusquedaSugerida busquedaSugerida;

        public BusquedaSugeridaViewModel(BusquedaSugerida busquedaSugerida)
        {
            this.busquedaSugerida = busquedaSugerida;
        }

        public string Busqueda
        {
            get { return busquedaSugerida.Busqueda; }
        }

        public string Generico
        {
            get { return busquedaSugerida.Generico; }
        }

        /// <summary>
        /// Flags are checked in a fixed order, so a suggestion marked both as history and as a
        /// correction gets the history glyph; with no flag set the last glyph is returned.
        /// </summary>
        public string IconAwesome
        {
            get
            {
                if (busquedaSugerida.IsHistorySugerido)
                    return "\uf1da";

                if (busquedaSugerida.IsHashtagSugerido)
                    return "\uf292";

                if (busquedaSugerida.IsCorrecionSugerida)
                    return "\uf128";
                    
                return "\uf002";
            }
        }

        public bool IsVisibleQuisisteBuscar
        {
            get
            {
                return busquedaSugerida.IsCorrecionSugerida;
            }
        }

        public bool IsVisibleGenerico
        {
            get
            {
                if (!string.IsNullOrEmpty(busquedaSugerida.Generico))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Empty when the price is zero or negative; otherwise the company's currency symbol, a
        /// space and the price with two decimals, e.g. 12.5 becomes the symbol followed by " 12.50"
        /// under a culture using '.' decimals.
        /// </summary>
        public string PrecioConMoneda
        {
            get
            {
                if (busquedaSugerida.Precio > 0)
                {
                    return WebService.Empresa.MostrarPrecioTipoMonedaSimbolo + " " + busquedaSugerida.Precio.ToString("N2");
                }

                return "";
            }
        }

        /// <summary>
        /// Uses the same positive-price test as PrecioConMoneda, so the price label is hidden
        /// exactly when that text is empty.
        /// </summary>
        public bool IsVisiblePrecio
        {
            get
            {
                if(busquedaSugerida.Precio <= 0)
                {
                    return false;
                }

                return true;
            }
        }

        public BusquedaSugerida BusquedaSugerida
        {
            get { return busquedaSugerida; }
        }

        public ICommand CommandRealizarBusquedaSugerida
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await RealizarBusquedaSugeridaAsync();
                });
            }
        }

        /// <summary>
        /// The search text is set before the search runs, so the home box already holds the chosen
        /// suggestion when the search starts.
        /// </summary>
        async Task RealizarBusquedaSugeridaAsync()
        {
            TiendaOnlineViewModel.Current.TextoBuscadorDeProductosEnHome = Busqueda;

            await TiendaOnlineViewModel.Current.BuscarProductosEnHomeAsync(busquedaSugerida.CodigoProducto);
        }
    }
}
