/*
 * Presents one inventory entry as a read-only row: each property formats a field of the wrapped
 * InventarioProducto on every read and raises no change notifications. The edit command opens
 * InventarioProductoFormPage with the same entry object and parent view model, so the form's
 * setters change this row's data directly.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class InventarioProductoViewModel : ViewModelBase
    {
        private InventarioDeProductosViewModel InventarioDeProductosViewModel;
        private InventarioProducto InventarioProducto;        

        public InventarioProductoViewModel(INavigation navigation, InventarioDeProductosViewModel InventarioDeProductosViewModel, InventarioProducto InventarioProducto)
        {
            this.Navigation = navigation;
            this.InventarioDeProductosViewModel = InventarioDeProductosViewModel;
            this.InventarioProducto = InventarioProducto;            
        }

        public string CodigoAndNombre
        {
            get
            {
                return InventarioProducto.Codigo + " - " + InventarioProducto.Nombre;
            }
        }

        public string SourceFoto
        {
            get
            {
                return InventarioProducto.SourceFoto;
            }
        }

        public string SucursalNombre
        {
            get
            {
                return InventarioProducto.SucursalNombre;
            }
        }

        public string LineaNombre
        {
            get
            {
                return InventarioProducto.LineaNombre;
            }
        }

        public string SubLineaNombre
        {
            get
            {
                return InventarioProducto.SubLineaNombre;
            }
        }

        public string TextStock
        {
            get
            {
                // Uses the default decimal ToString, so the text follows the current culture and
                // keeps every stored decimal.
                return "Stock: " + InventarioProducto.Stock.ToString();
            }
        }

        public string TextPrecio
        {
            get
            {
                // Currency name, then the price formatted with "N2": two decimals plus group
                // separators, e.g. name "USD" and 1234.5 give "Precio: USD 1,234.50" in an English
                // culture.
                return "Precio: " + InventarioProducto.TipoMonedaPrecioNombre + " " + InventarioProducto.Precio.ToString("N2");
            }
        }

        public string TextIsActivo
        {
            get
            {
                return "Activo: " + ((InventarioProducto.IsActivo)? "Si" : "No");
            }
        }
        

        public ICommand CommandEditarInventarioProducto
        {
            get
            {
                return new DelegateCommand(async () => { await this.EditarInventarioProductoAsync(); }, null);
            }
        }

        /// <summary>
        /// Passes the shared entry itself, since InventarioProducto is a class, so edits in the
        /// form are already visible here before any save.
        /// </summary>
        public async Task EditarInventarioProductoAsync()
        {
            await this.Navigation.PushAsync(new InventarioProductoFormPage(this.InventarioDeProductosViewModel, this.InventarioProducto));
        }
    }
}
