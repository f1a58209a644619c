/*
 * Read-only row for one product or service at one branch. Branch name, daily average sales and
 * stock pass straight through from EmpresaProductoEnSucursal, while cost and price are formatted
 * with two decimals. The edit command pushes the per-branch form page onto this view model's
 * Navigation without passing it any data.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class ProductoOrServicioEnSucursalViewModel : ViewModelBase
    {

        readonly ProductoOrServicioViewModel ProductoOrServicioViewModel;

        readonly EmpresaProductoEnSucursal EmpresaProductoEnSucursal;

        public ProductoOrServicioEnSucursalViewModel(INavigation navigation, ProductoOrServicioViewModel ProductoOrServicioViewModel, EmpresaProductoEnSucursal EmpresaProductoEnSucursal)
        {
            Navigation = navigation;

            this.ProductoOrServicioViewModel = ProductoOrServicioViewModel;
            this.EmpresaProductoEnSucursal = EmpresaProductoEnSucursal;
        }


        public string SucursalNombre
        {
            get
            {
                return EmpresaProductoEnSucursal.SucursalNombre;
            }
        }
        public int PromedioDeVentaDiario
        {
            get
            {
                return EmpresaProductoEnSucursal.PromedioDeVentaDiario;
            }
        }
        public int Stock
        {
            get
            {
                return EmpresaProductoEnSucursal.Stock;
            }
        }
        public string CostoText
        {
            get
            {
                // N2 follows the current culture; for example, 1234.5 becomes 1,234.50 under
                // en-US.
                return EmpresaProductoEnSucursal.Costo.ToString("N2");
            }
        }
        public string PrecioText
        {
            get
            {
                return EmpresaProductoEnSucursal.Precio.ToString("N2");
            }
        }

        /// <summary>
        /// Each read builds a new command. It pushes ProductoOrServicioEnSucursalFormPage,
        /// constructed without arguments, onto the navigation stack given to the constructor.
        /// </summary>
        public ICommand CommandEditarProductoEnSucursal
        {
            get
            {
                return new DelegateCommand(async () => await EditarProductoEnSucursalAsync());
            }
        }

        async Task EditarProductoEnSucursalAsync()
        {
            await Navigation.PushAsync(new ProductoOrServicioEnSucursalFormPage());

        }

    }
}
