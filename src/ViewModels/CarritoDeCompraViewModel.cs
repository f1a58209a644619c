/*
 * Holds the app-wide shopping cart, grouped by company, and keeps it persisted as JSON in
 * SecureStorage under the key "CarritoDeCompra". Other view models reach it through the static
 * Current field to add, remove or recalculate lines. Each such change raises the total
 * notification, asks the ICarritoDeCompra view to redraw and rewrites the whole serialized cart.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels.Lib;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenroza.Lib.WebServices.Base;

namespace Fenroza.ViewModels
{
    [Serializable()]
    public class CarritoDeCompraViewModel : ViewModelBase
    {
        /// <summary>
        /// Static instance through which the product and company view models call into the cart.
        /// </summary>
        public static CarritoDeCompraViewModel Current;

        Fenroza.Lib.Interfaces.ICarritoDeCompra CarritoDeCompra;
        Fenroza.Lib.Model.CarritoDeCompra CarritoDeCompraModel;

        public CarritoDeCompraViewModel(Fenroza.Lib.Interfaces.ICarritoDeCompra CarritoDeCompra)
        {
            this.CarritoDeCompra = CarritoDeCompra;
            this.CarritoDeCompraModel = new Fenroza.Lib.Model.CarritoDeCompra();
            // async void: loading finishes after the constructor returns, and the loaded model
            // replaces CarritoDeCompraModel and then raises Empresas.
            CargarCarritoDeCompraGuardado();
        }

        /// <summary>
        /// Lets other classes refresh IsCarritoVacio after changing the cart.
        /// </summary>
        internal void RaisePropertyChangedIsCarritoVacio()
        {
            this.RaisePropertyChanged("IsCarritoVacio");
        }

        /// <summary>
        /// True only when the cart holds no company group.
        /// </summary>
        public bool IsCarritoVacio
        {
            get 
            {
                if (Empresas.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Invalid saved JSON makes the catch overwrite the stored cart with an empty string, so
        /// the next start skips loading instead of failing on the same data again.
        /// </summary>
        async void CargarCarritoDeCompraGuardado()
        {
            try
            {
                string carritoDeCompraRaw = await SecureStorage.GetAsync("CarritoDeCompra");
                if (!string.IsNullOrEmpty(carritoDeCompraRaw))
				{
                    Fenroza.Lib.Model.CarritoDeCompra carritoDeCompra = JsonConvert.DeserializeObject<Fenroza.Lib.Model.CarritoDeCompra>(carritoDeCompraRaw);

                    CarritoDeCompraModel = carritoDeCompra;
                    RaisePropertyChanged("Empresas");
                    RaisePropertyChangedIsCarritoVacio();
                }
            }
            catch (Exception)
            {
                await SecureStorage.SetAsync("CarritoDeCompra", "");
            }
        }

        public ObservableCollection<CarritoDeCompraEmpresa> Empresas
        {
            get
            {
                return CarritoDeCompraModel.Empresas;
            }

            set
            {
                CarritoDeCompraModel.Empresas = value;
                RaisePropertyChanged("Empresas");
            }
        }

        /// <summary>
        /// The model removes the line; the view is then redrawn and the cart saved, in that order.
        /// </summary>
        public async Task EliminarProducto(CarritoDeCompraProducto carritoDeCompraProducto)
        {
            CarritoDeCompraModel.EliminarProducto(carritoDeCompraProducto);

            RaisePropertyChanged("TotalGeneralConMonedaN2");

            await CarritoDeCompra.RedibujarCarrito();

            await GuardarCarritoEnElStorage();
        }

        public async Task RecalcularDatos()
        {
            RaisePropertyChanged("TotalGeneralConMonedaN2");

            await CarritoDeCompra.RedibujarCarrito();

            await GuardarCarritoEnElStorage();
        }

        /// <summary>
        /// Used after an order has been sent and confirmed on WhatsApp to drop the company's whole
        /// group from the cart and from storage.
        /// </summary>
        internal async Task EliminarCarritoDeCompraEmpresa(CarritoDeCompraEmpresa carritoDeCompraEmpresa)
        {
            CarritoDeCompraModel.EliminarCarritoDeCompraEmpresa(carritoDeCompraEmpresa);

            RaisePropertyChanged("TotalGeneralConMonedaN2");

            await CarritoDeCompra.RedibujarCarrito();

            await GuardarCarritoEnElStorage();
        }

        /// <summary>
        /// Lines go into the company group whose EmpresaId matches WebService.EmpresaId; only the
        /// first matching group is used, and when none exists a new group is created from that
        /// company's name, logo, currency symbol and minimum purchase.
        /// </summary>
        internal void AddProducto(ProductoEnSucursalViewModel productoAdd, decimal cantidad = 1)
        {
            bool isEmpresaEnCarrito = false;

            foreach (Fenroza.Lib.Model.CarritoDeCompraEmpresa carritoDeCompraEmpresaStore in Empresas)
            {
                if (carritoDeCompraEmpresaStore.EmpresaId.Equals(WebService.EmpresaId))
                {
                    carritoDeCompraEmpresaStore.AddProducto(productoAdd, cantidad);

                    isEmpresaEnCarrito = true;

                    break;
                }
            }

            if (!isEmpresaEnCarrito)
            {
                Fenroza.Lib.Model.CarritoDeCompraEmpresa carritoDeCompraEmpresa = new Fenroza.Lib.Model.CarritoDeCompraEmpresa
                {
                    EmpresaId = WebService.EmpresaId,
                    EmpresaNombre = WebService.Empresa.Nombre,
                    EmpresaSourceLogo = WebService.Empresa.SourceLogo,
                    MostrarPrecioTipoMonedaSimbolo = WebService.Empresa.MostrarPrecioTipoMonedaSimbolo,
                    MontoMinimoFacturadoCarritoDeCompra = WebService.Empresa.MontoMinimoFacturadoCarritoDeCompra
                };

                carritoDeCompraEmpresa.AddProducto(productoAdd, cantidad);

                Empresas.Add(carritoDeCompraEmpresa);
            }

            CarritoDeCompra.RedibujarCarrito();

            RaisePropertyChanged("TotalGeneralConMonedaN2");

            GuardarCarritoEnElStorage();
        }

        /// <summary>
        /// Serializes the whole cart model each time, so the stored copy is replaced as a whole
        /// rather than patched.
        /// </summary>
        async Task GuardarCarritoEnElStorage()
        {
            string carritoDeCompraRaw = JsonConvert.SerializeObject(CarritoDeCompraModel);

            await SecureStorage.SetAsync("CarritoDeCompra", carritoDeCompraRaw);
        }

        public ICommand CommandMisPedidosEnviados
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await MisPedidosEnviadosAsync();
                });
            }
        }

        /// <summary>
        /// Pushes the sent orders page on the main page's navigation stack.
        /// </summary>
        async System.Threading.Tasks.Task MisPedidosEnviadosAsync()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new Views.PedidosEnviadosPage());
        }
    }
}
