/*
 * Row view model for one company product or service, showing its name and opening the edit form.
 * The edit command pushes ProductoOrServicioFormPage with the parent
 * ProductosAndServiciosViewModel and this row's EmpresaProducto, so the form receives the same
 * entity object the row displays.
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
    public class ProductoOrServicioViewModel : ViewModelBase
    {

        readonly ProductosAndServiciosViewModel ProductosAndServiciosViewModel;

        readonly EmpresaProducto EmpresaProducto;

        public ProductoOrServicioViewModel(INavigation navigation, ProductosAndServiciosViewModel ProductosAndServiciosViewModel, EmpresaProducto EmpresaProducto)
        {

            Navigation = navigation;

            this.ProductosAndServiciosViewModel = ProductosAndServiciosViewModel;
            this.EmpresaProducto = EmpresaProducto;

        }


        public string Nombre
        {
            get
            {
                return EmpresaProducto.Nombre;
            }
        }

        public ICommand CommandEditarProductoOrSerivicio
        {
            get
            {
                return new DelegateCommand(async () => await EditarProductoOrSerivicioAsync());
            }
        }

        /// <summary>
        /// Passes the existing entity along with the parent list. NuevoProdutoOrServicioAsync, in
        /// contrast, passes only the list.
        /// </summary>
        public async Task EditarProductoOrSerivicioAsync()
        {
            await Navigation.PushAsync(new ProductoOrServicioFormPage(ProductosAndServiciosViewModel, EmpresaProducto));
        }

    }
}
