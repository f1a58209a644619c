/*
 * Controls a CustomMap. Three commands switch its map type between street, hybrid and satellite. A
 * fourth opens the device's maps app with driving directions to the last stored point.
 * UltimoPuntoLatitud and UltimoPuntoLongitud are public fields that other code must set before the
 * route command is used. IsTrazarRuta starts false and raises a change notification when set.
 */
using Fenroza.CustomControls;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;

namespace Fenroza.ViewModels
{
    /**
     * GoogleMapViewModel
     */
    public class GoogleMapViewModel : ViewModelBase
    {
        #region Attributes

        /// <summary>
        /// The control passed in at construction; the map-type commands change it directly.
        /// </summary>
        CustomMap customMap;

        /**
         * Atributo que especifica si el mapa establecido esta en modo de trazar de ruta
        */
        private bool _IsTrazarRuta { get; set; }

        /// <summary>
        /// Both coordinates default to 0 until assigned, so an unset route opens directions to 0,0.
        /// </summary>
        public double UltimoPuntoLatitud;
        public double UltimoPuntoLongitud;
        #endregion

        #region Constructores

        public GoogleMapViewModel(CustomMap customMap) {
            this.customMap = customMap;
            this.IsTrazarRuta = false;
          
        }
        #endregion

        #region Getters And Setters

        public bool IsTrazarRuta {
            get {
                return _IsTrazarRuta;
            }
            set {
                this._IsTrazarRuta = value;
                RaisePropertyChanged("IsTrazarRuta");
            }
        }
        #endregion

        #region Commands

        public ICommand TrazarRutaCommand {
            get {
                return new DelegateCommand(async () =>{
                    await TrazarRutaAsyn();
                });
            }

        }

        private async Task TrazarRutaAsyn() {
            //Abrimos la aplicación de mapas en modo de conducción
            await Xamarin.Essentials.Map.OpenAsync(UltimoPuntoLatitud,UltimoPuntoLongitud,new MapLaunchOptions() { NavigationMode = Xamarin.Essentials.NavigationMode.Driving });
        }

        public ICommand ModoCalleCommand {
            get {
                return new DelegateCommand(async () =>{
                    // Switches the control's map type at once; nothing is awaited inside the
                    // lambda.
                    ModoCalle();
                });
            }

        }

        private void ModoCalle() {
            this.customMap.MapType = MapType.Street;
        }
        public ICommand ModoHibridoCommand {
            get {
                return new DelegateCommand(async () =>{
                    ModoHibrido();
                });
            }

        }

        private void ModoHibrido() {
            this.customMap.MapType = MapType.Hybrid;
        }
        public ICommand ModoSatelitalCommand {
            get {
                return new DelegateCommand(async () =>{
                    ModoSatelital();
                });
            }

        }

        private void ModoSatelital() {
            this.customMap.MapType = MapType.Satellite;
        }
        #endregion
    }
}
