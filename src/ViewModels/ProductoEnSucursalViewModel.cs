/*
 * Presents one product as offered at one branch. Branch name, address, hours, status, stock image,
 * map position and price are read from the ProductoBuscadoSucursal passed in, and the product's
 * name and code come from the parent ProductoBuscadoViewModel. Adding to the cart pushes a
 * quantity popup that receives this object as its ICantidadDelProducto.
 * EstablecerCantidadDeLaCompraDelProducto then hands the quantity to the shared
 * CarritoDeCompraViewModel.Current, shows a toast and swaps the cart icon and color for two
 * seconds. Only the cart icon, its color and UnidadesEnElCarrito hold state of their own; the
 * other properties are computed on each read.
 */
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class ProductoEnSucursalViewModel : ViewModelBase, ICantidadDelProducto
    {

        /// <summary>
        /// Branch-level data for the product: the source of price, branch details, status, stock
        /// image and coordinates.
        /// </summary>
        readonly ProductoBuscadoSucursal productoBuscadoSucursal;
        /// <summary>
        /// Parent product view model: the source of NombreDelProducto, ProductoCodigo and the
        /// product name shown in the toast.
        /// </summary>
        readonly ProductoBuscadoViewModel productoBuscadoViewModel;



        public ProductoEnSucursalViewModel(INavigation navigation, ProductoBuscadoSucursal productoBuscadoSucursal, ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            Navigation = navigation;

            // Starts at zero and is written through the property, so its change notification is
            // raised even at construction.
            UnidadesEnElCarrito = 0;

            this.productoBuscadoSucursal = productoBuscadoSucursal;
            this.productoBuscadoViewModel = productoBuscadoViewModel;
        }

        /// <summary>
        /// Collapses the photo column when there is no photo. The width is 100 when
        /// SucursalSourceFoto has text and 0 when it is null or empty.
        /// </summary>
        public int WidthFotoDeLaSucursal
        {
            get
            {

                if (string.IsNullOrEmpty(SucursalSourceFoto))
                {
                    return 0;
                }

                return 100;
            }
        }

        public string SucursalSourceFoto
        {
            get
            {
                return productoBuscadoSucursal.SucursalSourceFoto;
            }
        }
        /// <summary>
        /// Visibility follows SucursalSourceFoto alone. The setter ignores the assigned value and
        /// only raises the change notification, so bindings re-read the getter.
        /// </summary>
        public bool IsVisibleFotoDeSucursal
        {

            get
            {

                if (string.IsNullOrEmpty(SucursalSourceFoto))
                {
                    return false;
                }

                return true;

            }
            set
            {
                RaisePropertyChanged("IsVisibleFotoDeSucursal");
            }
        }

        /// <summary>
        /// True only for a non-guest session with a non-empty price text. A price of zero or less
        /// therefore stays hidden even for a signed-in user.
        /// </summary>
        public bool IsPrecioVisible
        {
            get
            {

                if (!UserSesion.userSesion.IsInvitado)
                {
                    if (!string.IsNullOrEmpty(PrecioAndStockCondicionadoConUserSesion))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Only the price enters this text. A Precio above zero gives the currency symbol, a space
        /// and the price with two decimals; under an en-US culture, 1234.5 gives the symbol
        /// followed by 1,234.50. Zero or a negative price gives an empty string.
        /// </summary>
        public string PrecioAndStockCondicionadoConUserSesion
        {
            get
            {

                string text = "";

                if (productoBuscadoSucursal.Precio > 0)
                {
                    text = text + WebService.SimboloMostrarPrecioMoneda + " " + productoBuscadoSucursal.Precio.ToString("N2");
                }

                return text;
            }
        }
        public string SucursalNombre
        {
            get
            {
                return productoBuscadoSucursal.SucursalNombre;
            }
        }
        public string SucursalDireccion
        {
            get
            {
                return productoBuscadoSucursal.SucursalDireccion;
            }
        }
        public string SucursalHorarioDeTrabajo
        {
            get
            {
                return productoBuscadoSucursal.SucursalHorarioDeTrabajo;
            }
        }
        /// <summary>
        /// Adding to the cart is offered only when the branch is open and the branch allows adding
        /// this product; either flag being false gives false.
        /// </summary>
        public bool IsAbierto
        {
            get
            {

                if (!productoBuscadoSucursal.IsAbierto)
                {
                    return false;
                }else if (!productoBuscadoSucursal.IsHabilitadoAgregarProductoAlCarrito)
                {
                    return false;
                }


                return true;
            }

        }
        public string SucursalHorarioDeTrabajoConStatus
        {
            get
            {
                return productoBuscadoSucursal.SucursalHorarioDeTrabajo + " (" + productoBuscadoSucursal.StatusNombre + ")";
            }
        }
        
        public string StatusColorTexto
        {
            get
            {
                return productoBuscadoSucursal.StatusColorTexto;
            }
        }

        public string ImagenDeStock
        {
            get
            {
                return productoBuscadoSucursal.ImagenDeStock;
            }
        }

        public string IconAwesomeMapMarker
        {
            get
            {
                return "\uF041";
            }
        }
        /// <summary>
        /// Backing field. Null or empty means the default cart glyph, which the getter stores on
        /// its first read.
        /// </summary>
        private string _IconAwesomeAddCart;
        public string IconAwesomeAddCart
        {
            get
            {

                if (string.IsNullOrEmpty(_IconAwesomeAddCart))
                {
                    _IconAwesomeAddCart = "\uF07A";
                }

                return _IconAwesomeAddCart;
            }
            set
            {
                _IconAwesomeAddCart = value;
                RaisePropertyChanged("IconAwesomeAddCart");
            }
        }

        /// <summary>
        /// Backing field. Null or empty falls back to Green, which the getter stores on its first
        /// read.
        /// </summary>
        private string _IconCartColor;
        public string IconCartColor
        {
            get
            {

                if (string.IsNullOrEmpty(_IconCartColor))
                {
                    _IconCartColor = "Green";
                }

                return _IconCartColor;
            }
            set
            {
                _IconCartColor = value;
                RaisePropertyChanged("IconCartColor");
            }
        }
        public string IconAwesomeClock
        {
            get
            {
                return "\uF017";
            }
        }


        public double SucursalLatitud
        {
            get
            {
                return productoBuscadoSucursal.SucursalLatitud;
            }
        }
        public double SucursalLongitud
        {
            get
            {
                return productoBuscadoSucursal.SucursalLongitud;
            }
        }

        public ProductoBuscadoSucursal ProductoBuscadoSucursal
        {
            get
            {
                return productoBuscadoSucursal;
            }
        }

        public ProductoBuscadoViewModel ProductoBuscadoViewModel
        {
            get
            {
                return productoBuscadoViewModel;
            }
        }
        

        /// <summary>
        /// Each read builds a new command. The command opens the device's map app at the branch's
        /// latitude and longitude through Xamarin.Essentials.
        /// </summary>
        public ICommand VisualizarSucursalEnGoogleMapCommand
        {
            get
            {
                return new DelegateCommand(async () => await VisualizarSucursalEnGoogleMapAsync());
            }
        }

        private async Task VisualizarSucursalEnGoogleMapAsync()
        {

            await Xamarin.Essentials.Map.OpenAsync(SucursalLatitud, SucursalLongitud);

        }

        /// <summary>
        /// Each read builds a new command. The command only opens the quantity popup; the cart
        /// itself changes later, in EstablecerCantidadDeLaCompraDelProducto.
        /// </summary>
        public ICommand CommandAgregarAlCarrito
        {
            get
            {
                return new DelegateCommand(async () => await AgregarAlCarritoAsync());
            }
        }

        private async Task AgregarAlCarritoAsync()
        {

            // Passes this object, typed as ICantidadDelProducto, and the value 1 to the popup
            // page's constructor.
            await PopupNavigation.Instance.PushAsync(new CantidadDeLaComraDelProductoPage(this, 1));

        }

        /// <summary>
        /// A quantity of zero or less does nothing. A positive quantity is added to the shared cart
        /// and a green toast is shown for 3000 ms. The cart button shows the alternate glyph in
        /// orange until a one-shot timer restores it after two seconds, before the toast
        /// disappears.
        /// </summary>
        public async Task EstablecerCantidadDeLaCompraDelProducto(decimal cantidad)
        {

            if (cantidad > 0)
            {

                IconAwesomeAddCart = "\uF164";
                IconCartColor = "Orange";

                CarritoDeCompraViewModel.Current.AddProducto(this, cantidad);

                // The singular verb is used only for exactly 1. For example, 1 gives "Se agrego
                // (1) ..." and 3 gives "Se agregaron (3) ...".
                string plural = cantidad == 1 ? "agrego" : "agregaron";
                string mensaje = "Se " + plural + " (" + cantidad.ToString()  + ") " + productoBuscadoViewModel.Nombre + " a su carrito de compras";
                TiendaOnlineViewModel.Current.ToastGreen(mensaje, 3000);

                // Returning false from the callback makes the timer fire only once. The reset is
                // marshalled to the main thread because the icon and color properties raise
                // notifications that are bound to the UI.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        RetornarColorAndIconoAddCart();
                    });

                    return false;
                });


            }

        }

        /// <summary>
        /// Restores the default glyph and the Green color, the same values the getters fall back
        /// to.
        /// </summary>
        void RetornarColorAndIconoAddCart()
        {
            IconAwesomeAddCart = "\uF07A";
            IconCartColor = "Green";
        }

        public string ProductoCodigo { get { return productoBuscadoViewModel.Codigo; }  }

        private int _UnidadesEnElCarrito;
        public int UnidadesEnElCarrito
        {
            get
            {
                return _UnidadesEnElCarrito;
            }
            set
            {
                _UnidadesEnElCarrito = value;
                RaisePropertyChanged("UnidadesEnElCarrito");
            }
        }

        public string NombreDelProducto
        {
            get
            {
                return productoBuscadoViewModel.Nombre;
            }
        }

        /// <summary>
        /// Returns the raw decimal Precio. Unlike PrecioAndStockCondicionadoConUserSesion, it does
        /// not blank out values of zero or less.
        /// </summary>
        public decimal PrecioUnitarioDelProducto
        { 
            get {
                return productoBuscadoSucursal.Precio;
            } 
        }

        public string TipoMonedaSimbolo
        {
            get
            {
                return WebService.SimboloMostrarPrecioMoneda;
            }
        }
    }
}
