/*
 * Wraps one branch within a company's cart, exposing its details, its product list and its
 * subtotal, and opens a map page for the branch. The map page is built here with a single pin at
 * the branch coordinates and pushed modally on the INavigation passed to the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.CustomControls;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Fenroza.ViewModels
{
    public class CarritoDeCompraSucursalViewModel : ViewModelBase
    {
        CarritoDeCompraSucursal carritoDeCompraSucursal;

        public CarritoDeCompraSucursalViewModel(INavigation navigation, CarritoDeCompraSucursal carritoDeCompraSucursal)
        {
            this.carritoDeCompraSucursal = carritoDeCompraSucursal;
            // Stored on the base class so VisualizarSucursalEnGoogleMapAsync can push the map
            // page.
            this.Navigation = navigation;
        }

        public int SucursalId
        {
            get
            {
                return carritoDeCompraSucursal.SucursalId;
            }
        }

        public string SucursalNombre
        {
            get
            {
                return carritoDeCompraSucursal.SucursalNombre;
            }
        }

        public string SucursalSourceFoto
        {
            get
            {
                return carritoDeCompraSucursal.SucursalSourceFoto;
            }
        }

        public string SucursalDireccion
        {
            get
            {
                return carritoDeCompraSucursal.SucursalDireccion;
            }
        }

        public double SucursalLatitud
        {
            get
            {
                return carritoDeCompraSucursal.SucursalLatitud;
            }
        }

        public double SucursalLongitud
        {
            get
            {
                return carritoDeCompraSucursal.SucursalLongitud;
            }
        }

        public string SucursalHorarioDeTrabajo
        {
            get
            {
                return carritoDeCompraSucursal.SucursalHorarioDeTrabajo;
            }
        }

        public string SucursalColor
        {
            get
            {
                return carritoDeCompraSucursal.SucursalColor;
            }
        }

        /// <summary>
        /// Returns the model's own collection, so additions and removals there reach bindings
        /// through the collection's own notifications.
        /// </summary>
        public ObservableCollection<CarritoDeCompraProducto> Productos
        {
            get
            {
                return carritoDeCompraSucursal.Productos;
            }
        }

        /// <summary>
        /// Subtotal of this branch only, computed by the model on every read and prefixed with the
        /// currency symbol and a space.
        /// </summary>
        public string SubTotalConMonedaN2
        {
            get
            {
                return carritoDeCompraSucursal.MostrarPrecioTipoMonedaSimbolo + " " + carritoDeCompraSucursal.GetSubTotal().ToString("N2");
            }
        }

        public string IconAwesomeMapMarker
        {
            get
            {
                return "\uf041";
            }
        }

        public ICommand CommandVisualizarSucursalEnGoogleMap
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await VisualizarSucursalEnGoogleMapAsync();
                });
            }
        }

        /// <summary>
        /// The pin, the region centre and the title all use the same branch latitude, longitude and
        /// name; route drawing is switched on before the pin is added.
        /// </summary>
        async Task VisualizarSucursalEnGoogleMapAsync()
        {
            Views.GoogleMapContent googlemapcontent = new Views.GoogleMapContent();

            googlemapcontent.IsTrazarRuta = true;

            CustomPin pin = new CustomPin()
            {
                Type = PinType.Place,
                Position = new Position(carritoDeCompraSucursal.SucursalLatitud, carritoDeCompraSucursal.SucursalLongitud),
                Label = carritoDeCompraSucursal.SucursalNombre,
                Address = carritoDeCompraSucursal.SucursalDireccion
            };

            googlemapcontent.AddPin(pin);

            googlemapcontent.MoveToRegion(carritoDeCompraSucursal.SucursalLatitud, carritoDeCompraSucursal.SucursalLongitud);

            // Title drawn with font size 18, bold and black.
            googlemapcontent.AddTitulo(carritoDeCompraSucursal.SucursalNombre, 18, FontAttributes.Bold, Color.Black);

            // A modal push over the page owning this navigation, not a push onto its stack.
            await Navigation.PushModalAsync(googlemapcontent);
        }
    }
}
