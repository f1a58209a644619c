using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    /// <summary>
    /// Screen model for registering a new store or editing an existing one. All form fields read
    /// and write through one EmpresaRegistro record, so the record is the single source of truth
    /// and the backing fields below are only written, never read back.
    /// </summary>
    public class EmpresaRegistroViewModel : ViewModelBase
    {
        #region Singleton

        /// <summary>
        /// Set only by the editing constructor. The registration constructor leaves it pointing at
        /// whatever instance was created before.
        /// </summary>
        public static EmpresaRegistroViewModel Current;

        #endregion

        #region Atributos

        /// <summary>
        /// Record shared by reference with the sub-pages for groups, bank accounts, PayPal, social
        /// networks and links, so their edits land in this same object that GuardarAsync sends.
        /// </summary>
        private EmpresaRegistro EmpresaRegistro = null;
        /// <summary>
        /// Gates every write to SecureStorage. It is true only for the registration flow and is
        /// cleared after a successful first save, so edits to an existing store never overwrite a
        /// pending draft.
        /// </summary>
        bool IsGuardarEmpresaRegistroEnStorage = false;

        private List<TipoDeEmpresa> _TiposDeEmpresas = null;
        private TipoDeEmpresa _TipoDeEmpresa = null;
        private List<Pais> _Paises = null;
        private Pais _Pais = null;
        private List<TipoMoneda> _TiposDeMonedas = null;
        private TipoMoneda _EstablecerPreciosTipoMoneda = null;
        private TipoMoneda _MostrarPreciosTipoMoneda = null;
        #endregion

        #region Constructores y metodos

        /// <summary>
        /// Registration flow. Current is not assigned here and the catalogue lists are not loaded,
        /// so pickers bound to TiposDeEmpresas, Paises or TiposDeMonedas stay empty unless they are
        /// set elsewhere.
        /// </summary>
        public EmpresaRegistroViewModel(INavigation navigation) : base()
        {
            this.Navigation = navigation;
            this.EmpresaRegistro = new EmpresaRegistro();

            // This async void call is not awaited. The draft replaces EmpresaRegistro only after
            // the storage read completes, which is after the constructor has returned. Bindings
            // read before that point see the empty record, and they are refreshed when the swap
            // happens.
            this.CargarEmpresaRegistroGuardado();
            // The flag is raised after the load has started rather than after it has finished. A
            // save requested in that gap would serialize the empty record over the stored draft.
            this.IsGuardarEmpresaRegistroEnStorage = true;
        }

        /// <summary>
        /// Este metodo carga el EmpresaRegistro que se haya ingresado con algún error en la última oportunidad
        /// </summary>
        private async void CargarEmpresaRegistroGuardado()
        {
            try
            {
                // UserSesion.userSesion is dereferenced without a check. If it throws, the catch
                // resets the draft the same way a guest session does.
                if (!UserSesion.userSesion.IsInvitado)
                {
                    var _EmpresaRegistro = await SecureStorage.GetAsync("EmpresaRegistro");

                    // An empty string is the "no draft" marker written by the other branches and
                    // by a successful save, so it is skipped rather than deserialized.
                    if (!string.IsNullOrEmpty(_EmpresaRegistro))
                    {
                        EmpresaRegistro _EmpresaRegistroDeserializado = JsonConvert.DeserializeObject<EmpresaRegistro>(_EmpresaRegistro);

                        // Edits made before the read finished take precedence over the draft.
                        if (JsonConvert.SerializeObject(this.EmpresaRegistro) == JsonConvert.SerializeObject(new EmpresaRegistro()))
                        {
                            this.EmpresaRegistro = _EmpresaRegistroDeserializado;
                            this.RaisePropertyChanged("");
                        }
                    }
                }
                else
                {
                    await SecureStorage.SetAsync("EmpresaRegistro", "");
                }
            }
            catch (Exception e)
            {
                // SetAsync inside the catch is not protected. If it throws, the exception escapes
                // an async void method and surfaces on the synchronization context.
                await SecureStorage.SetAsync("EmpresaRegistro", "");
            }
        }

        /// <param name="EmpresaRegistro">Si posee un EmpresaRegistro es porque viene desde la configuración de Empresa del chef</param>
        public EmpresaRegistroViewModel(INavigation navigation, Empresa empresaActualSeleccionada, EmpresaRegistro EmpresaRegistro = null) : base()
        {
            this.Navigation = navigation;
            EmpresaRegistroViewModel.Current = this;

            if (EmpresaRegistro == null)
            {
                this.EmpresaRegistro = new EmpresaRegistro();
            }
            else
            {
                this.EmpresaRegistro = EmpresaRegistro;
            }

            //Cuando el chef cambie los valores de las fotos y los colores, lo primero que se tiene que hacer es capturar los valores actuales para que cuando se salga de esta pantalla vuelva a poner los anteriores, esto es porque estos cambios solo se visualizan en la TiendaOnlinePage
            this.GuardarConfiguracionActualDeFotosAndColores(empresaActualSeleccionada);

            // Synchronous catalogue loads run on the constructing thread. Each setter raises a
            // change so pickers recompute their selected item from the ids already in the record.
            this.TiposDeEmpresas = new ColeccionWebService().GetListTiposDeEmpresas(false);

            this.Paises = new ColeccionWebService().GetListPaises();

            this.TiposDeMonedas = new ColeccionWebService().GetListTiposDeMonedas();

            this.IsActualizarFotoTipoBanner = false;
            this.IsActualizarFotoDelMenu = false;
            this.IsActualizarLogo = false;

            // Disables draft persistence for this instance. It is also what makes GuardarAsync
            // skip the pop-and-clear branch after saving.
            this.IsGuardarEmpresaRegistroEnStorage = false;
        }

        /// <summary>
        /// Esta propiedad permite confirmar si es un registro nuevo o es un registro que ya existia
        /// </summary>
        public bool IsNuevoRegistro
        {
            get
            {
                if (this.EmpresaRegistro.EmpresaId != 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Exposes the view model itself, so a view can bind to commands on it from inside a nested
        /// binding context.
        /// </summary>
        public EmpresaRegistroViewModel RefEmpresaRegistroViewModel
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Este metodo guarda el objeto EmpresaRegistro en el SecureStorage
        /// </summary>
        internal async void GuardarRegistroDeEmpresaEnElStorage()
        {
            
            if (this.IsGuardarEmpresaRegistroEnStorage)
            {
                string EmpresaRegistroSerializado = JsonConvert.SerializeObject(this.EmpresaRegistro);

                await SecureStorage.SetAsync("EmpresaRegistro", EmpresaRegistroSerializado);
            }
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Esta propiedad me devuelve la lista de tipos de empresa disponibles para que esta se pueda registrar
        /// </summary>
        public List<TipoDeEmpresa> TiposDeEmpresas
        {
            get { return this._TiposDeEmpresas; }
            set
            {
                this._TiposDeEmpresas = value;
                this.RaisePropertyChanged("TiposDeEmpresas");
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para colocar el tipo de empresa 
        /// </summary>
        public TipoDeEmpresa TipoDeEmpresa
        {
            get
            {
                if (this.TiposDeEmpresas != null)
                {
                    foreach (var i in this.TiposDeEmpresas)
                    {
                        if (i.Id.Equals(this.EmpresaRegistro.TipoDeEmpresaId))
                        {
                            return i;
                        }
                    }
                }
                return null;
            }
            set
            {

                this._TipoDeEmpresa = value;

                if (value != null)
                {
                    this.EmpresaRegistro.TipoDeEmpresaId = this._TipoDeEmpresa.Id;
                }
                else
                {
                    // Clearing the selection stores 0, the same value as "not chosen" in a fresh
                    // record.
                    this.EmpresaRegistro.TipoDeEmpresaId = 0;
                }

                this.RaisePropertyChanged("TipoDeEmpresa");
            }
        }

        /// <summary>
        /// Esta propiedad me devuelve la lista de paises disponibles para que la empresa se pueda registrar
        /// </summary>
        public List<Pais> Paises
        {
            get
            {
                return this._Paises;
            }
            set
            {
                this._Paises = value;
                this.RaisePropertyChanged("Paises");
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para colocar el pais de la empresa
        /// </summary>
        public Pais Pais
        {
            get
            {
                if (this.Paises != null)
                {
                    foreach (var i in this.Paises)
                    {
                        if (i.Id.Equals(this.EmpresaRegistro.PaisId))
                        {
                            return i;
                        }
                    }
                }
                return null;
            }
            set
            {

                this._Pais = value;

                if (value != null)
                {
                    this.EmpresaRegistro.PaisId = this._Pais.Id;
                }
                else
                {
                    this.EmpresaRegistro.PaisId = 0;
                }

                this.RaisePropertyChanged("Pais");
                this.RaisePropertyChanged("PaisId");
            }
        }

        /// <summary>
        /// Esta propiedad me dice el nombre comercial de la empresa
        /// </summary>
        public string NombreComercial
        {
            get { return this.EmpresaRegistro.NombreComercial; }
            set
            {
                this.EmpresaRegistro.NombreComercial = value;
                this.RaisePropertyChanged("NombreComercial");
            }
        }

        /// <summary>
        /// Esta propiedad me dice la razon social de la empresa
        /// </summary>
        public string RazonSocial
        {
            get { return this.EmpresaRegistro.RazonSocial; }
            set
            {
                this.EmpresaRegistro.RazonSocial = value;
                this.RaisePropertyChanged("RazonSocial");
            }
        }

        /// <summary>
        /// Esta propiedad me devuelve la lista de tipos de monedas disponibles para que esta se pueda registrar
        /// </summary>
        public List<TipoMoneda> TiposDeMonedas
        {
            get { return this._TiposDeMonedas; }
            set
            {
                this._TiposDeMonedas = value;
                this.RaisePropertyChanged("TiposDeMonedas");
            }
        }


        /// <summary>
        /// Esta propiedad me dice el monto minimo a facturar
        /// </summary>
        public decimal MontoMinimoFacturadoCarritoDeCompra
        {
            get { return this.EmpresaRegistro.MontoMinimoFacturadoCarritoDeCompra; }
            set
            {
                this.EmpresaRegistro.MontoMinimoFacturadoCarritoDeCompra = value;
                this.RaisePropertyChanged("MontoMinimoFacturadoCarritoDeCompra");
            }
        }


        /// <summary>
        /// Esta propiedad se utiliza para mostrar en el combobox una lista de monedas que la empresa utilizará para establecer sus productos
        /// </summary>
        public TipoMoneda EstablecerPreciosTipoMoneda
        {
            get
            {
                if (this.TiposDeMonedas != null)
                {
                    foreach (var i in this.TiposDeMonedas)
                    {
                        if (i.Id.Equals(this.EmpresaRegistro.EstablecerPrecioTipoMonedaId))
                        {
                            return i;
                        }
                    }
                }
                return null;
            }
            set
            {

                this._EstablecerPreciosTipoMoneda = value;

                if (value != null)
                {
                    this.EmpresaRegistro.EstablecerPrecioTipoMonedaId = this._EstablecerPreciosTipoMoneda.Id;
                }
                else
                {
                    this.EmpresaRegistro.EstablecerPrecioTipoMonedaId = 0;
                }

                this.RaisePropertyChanged("EstablecerPreciosTipoMoneda");
                this.RaisePropertyChanged("IsVisibleMonedaAlCambio");
                this.RaisePropertyChanged("TextMonedasAlCambio");
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para mostrar en el combobox una lista de monedas que la empresa utilizará para mostrar los productos ha sus clientes, para mostrar los productos se usara una moneda alcambio
        /// </summary>
        public TipoMoneda MostrarPreciosTipoMoneda
        {
            get
            {
                if (this.TiposDeMonedas != null)
                {
                    foreach (var i in this.TiposDeMonedas)
                    {
                        if (i.Id.Equals(this.EmpresaRegistro.MostrarPrecioTipoMonedaId))
                        {
                            return i;
                        }
                    }
                }
                return null;
            }
            set
            {

                this._MostrarPreciosTipoMoneda = value;

                if (value != null)
                {
                    this.EmpresaRegistro.MostrarPrecioTipoMonedaId = this._MostrarPreciosTipoMoneda.Id;
                }
                else
                {
                    this.EmpresaRegistro.MostrarPrecioTipoMonedaId = 0;
                }

                this.RaisePropertyChanged("MostrarPreciosTipoMoneda");
                this.RaisePropertyChanged("IsVisibleMonedaAlCambio");
                this.RaisePropertyChanged("TextMonedasAlCambio");
            }
        }

        /// <summary>
        /// Esta propiedad me devuelve verdadero si los tipos de monedas son diferentes, para fines de mostrar el monto al cambio
        /// </summary>
        public bool IsVisibleMonedaAlCambio
        {
            get
            {
                if (this.EstablecerPreciosTipoMoneda != null &&
                    this.MostrarPreciosTipoMoneda != null &&
                    this.EstablecerPreciosTipoMoneda != this.MostrarPreciosTipoMoneda)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Esta propiedad muestra el monto al cambio
        /// </summary>
        public string TextMonedasAlCambio
        {
            get
            {
                if (this.IsVisibleMonedaAlCambio)
                {
                    // The rate amount is not part of this string. With symbols "$" and "€" it
                    // yields "1$ = € ", leaving MontoAlCambio to be shown next to it.
                    return "1" + this.EstablecerPreciosTipoMoneda.Simbolo + " = " + this.MostrarPreciosTipoMoneda.Simbolo + " ";
                }
                return "";
            }
        }

        /// <summary>
        /// Esta propiedad me dice el monto que equivale al precio del producto registrado al caneme
        /// </summary>
        public decimal MontoAlCambio
        {
            get { return this.EmpresaRegistro.MontoAlCambio; }
            set
            {
                this.EmpresaRegistro.MontoAlCambio = value;
                this.RaisePropertyChanged("MontoAlCambio");
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para guardar el source de la imagen del tipo banner de la empresa
        /// </summary>
        public string SourceFotoBanner
        {
            get { return this.EmpresaRegistro.SourceFotoBanner; }
            set
            {
                this.EmpresaRegistro.SourceFotoBanner = value;
                this.RaisePropertyChanged("SourceFotoBanner");
            }
        }


        /// <summary>
        /// Esta propiedad se utiliza para guardar el source de la imagen del menu de la empresa
        /// </summary>
        public string SourceFotoDelMenu
        {
            get { return this.EmpresaRegistro.SourceFotoDelMenu; }
            set
            {
                this.EmpresaRegistro.SourceFotoDelMenu = value;

                this.RaisePropertyChanged("SourceFotoDelMenu");

                //Con esta sentencia me aseguro que a la hora de actualizar la foto,  me muestre el reflejo de los cambios en la TiendaOnlinePage, esto es en caso de que el chef haya iniciado sesion antes
                if (WebService.Empresa != null)
                {
                    WebService.Empresa.SourceFotoMenu = value;
                    TiendaOnlineViewModel.Current.RaisePropertyChanged("SourceFotoMenu");
                }
            }
        }


        /// <summary>
        /// Esta propiedad se utiliza para guardar el source de la imagen del logo de la empresa
        /// </summary>
        public string SourceLogo
        {
            get { return this.EmpresaRegistro.SourceLogo; }
            set
            {
                this.EmpresaRegistro.SourceLogo = value;

                this.RaisePropertyChanged("SourceLogo");

                //Con esta sentencia me aseguro que a la hora de actualizar la foto,  me muestre el reflejo de los cambios en la TiendaOnlinePage, esto es en caso de que el chef haya iniciado sesion antes
                if (WebService.Empresa != null)
                {
                    WebService.Empresa.SourceLogo = value;
                    TiendaOnlineViewModel.Current.RaisePropertyChanged("SourceLogoEmpresa");
                }
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para guardar el codigo Hexadecimal del color de fondo del logo a setear en la TiendaOnlinePage
        /// </summary>
        public string ColorDeFondoDelLogo
        {
            get { return this.EmpresaRegistro.ColorDeFondoDelLogo; }
            set
            {
                string ColorHexadecimal = value;
                if (String.IsNullOrEmpty(value))
                {
                    ColorHexadecimal = "#";
                }

                this.EmpresaRegistro.ColorDeFondoDelLogo = ColorHexadecimal;

                this.RaisePropertyChanged("ColorDeFondoDelLogo");

                //Con esta sentencia me aseguro que a la hora de actualizar el color,  me muestre el reflejo de los cambios en la TiendaOnlinePage, esto es en caso de que el chef haya iniciado sesion antes
                if (WebService.Empresa != null)
                {
                    WebService.Empresa.ColorMenu = ColorHexadecimal;
                    TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorMenu");
                }
            }
        }


        /// <summary>
        /// Esta propiedad se utiliza para guardar el codigo Hexadecimal del color de fondo de la barra de titulos a setear en la TiendaOnlinePage
        /// </summary>
        public string ColorDeFodoEnTitulos
        {
            get { return this.EmpresaRegistro.ColorDeFodoEnTitulos; }
            set
            {
                string ColorHexadecimal = value;
                if (String.IsNullOrEmpty(value))
                {
                    ColorHexadecimal = "#";
                }

                this.EmpresaRegistro.ColorDeFodoEnTitulos = ColorHexadecimal;

                this.RaisePropertyChanged("ColorDeFodoEnTitulos");

                //Con esta sentencia me aseguro que a la hora de actualizar el color,  me muestre el reflejo de los cambios en la TiendaOnlinePage, esto es en caso de que el chef haya iniciado sesion antes
                if (WebService.Empresa != null)
                {
                    WebService.Empresa.ColorFondoBarraDeTitulo = ColorHexadecimal;
                    TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorFondoBarraDeTitulo");
                }
            }
        }


        /// <summary>
        /// Esta propiedad se utiliza para guardar el codigo Hexadecimal del color del texto de la barra de titulos a setear en la TiendaOnlinePage
        /// </summary>
        public string ColorDeTextoEnTitulos
        {
            get { return this.EmpresaRegistro.ColorDeTextoEnTitulos; }
            set
            {
                string ColorHexadecimal = value;
                if (String.IsNullOrEmpty(value))
                {
                    ColorHexadecimal = "#";
                }

                this.EmpresaRegistro.ColorDeTextoEnTitulos = ColorHexadecimal;

                this.RaisePropertyChanged("ColorDeTextoEnTitulos");

                //Con esta sentencia me aseguro que a la hora de actualizar el color,  me muestre el reflejo de los cambios en la TiendaOnlinePage, esto es en caso de que el chef haya iniciado sesion antes
                if (WebService.Empresa != null)
                {
                    WebService.Empresa.ColorTextoBarraDeTitulo = ColorHexadecimal;
                    TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorTextoBarraDeTitulo");
                }
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para guardar el codigo Hexadecimal del color del texto de la barra de iconos sin seleccionar a setear en la TiendaOnlinePage
        /// </summary>
        public string ColorDeIconosSinSeleccionar
        {
            get { return this.EmpresaRegistro.ColorDeIconosSinSeleccionar; }
            set
            {
                string ColorHexadecimal = value;
                if (String.IsNullOrEmpty(value))
                {
                    ColorHexadecimal = "#";
                }

                this.EmpresaRegistro.ColorDeIconosSinSeleccionar = ColorHexadecimal;

                this.RaisePropertyChanged("ColorDeIconosSinSeleccionar");

                //Con esta sentencia me aseguro que a la hora de actualizar el color,  me muestre el reflejo de los cambios en la TiendaOnlinePage, esto es en caso de que el chef haya iniciado sesion antes
                if (WebService.Empresa != null)
                {
                    WebService.Empresa.ColorTextoSinSeleccionarBarraDeTitulo = ColorHexadecimal;
                    TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorTextoSinSeleccionarBarraDeTitulo");
                }
            }
        }

        /// <summary>
        /// Esta propiedad me dice si la empresa es activa
        /// </summary>
        public bool IsActiva
        {
            get { return this.EmpresaRegistro.IsActiva; }
            set
            {
                this.EmpresaRegistro.IsActiva = value;
                this.RaisePropertyChanged("IsActiva");
            }
        }

        /// <summary>
        /// Esta propiedad me dice si la empresa acepta pago en efectivo
        /// </summary>
        public bool IsPagoEnEfectivo
        {
            get { return this.EmpresaRegistro.IsPagoEnEfectivo; }
            set
            {
                this.EmpresaRegistro.IsPagoEnEfectivo = value;
                this.RaisePropertyChanged("IsPagoEnEfectivo");
            }
        }

        /// <summary>
        /// Esta propiedad me dice si la empresa acepta pago con punto de venta inalambrico
        /// </summary>
        public bool IsPagoPorPuntoDeVentaInalambrico
        {
            get { return this.EmpresaRegistro.IsPagoPorPuntoDeVentaInalambrico; }
            set
            {
                this.EmpresaRegistro.IsPagoPorPuntoDeVentaInalambrico = value;
                this.RaisePropertyChanged("IsPagoPorPuntoDeVentaInalambrico");
            }
        }

        /// <summary>
        /// Esta propiedad me dice si la empresa es privada
        /// </summary>
        public bool IsPrivada
        {
            get { return this.EmpresaRegistro.IsPrivada; }
            set
            {
                this.EmpresaRegistro.IsPrivada = value;
                this.RaisePropertyChanged("IsPrivada");
            }
        }

        /// <summary>
        /// Esta propiedad me dice si se mostrara el stock de los platillos
        /// </summary>
        public bool IsStockPublico
        {
            get { return this.EmpresaRegistro.IsStockPublico; }
            set
            {
                this.EmpresaRegistro.IsStockPublico = value;
                this.RaisePropertyChanged("IsStockPublico");
            }
        }

        /// <summary>
        /// Esta propiedad me dice si se mostraran los precios de los platillos
        /// </summary>
        public bool IsPrecioPublico
        {
            get { return this.EmpresaRegistro.IsPrecioPublico; }
            set
            {
                this.EmpresaRegistro.IsPrecioPublico = value;
                this.RaisePropertyChanged("IsPrecioPublico");
            }
        }

        /// <summary>
        /// Esta propiedad me dice los enlaces de interes de la empresa
        /// </summary>
        public List<EnlaceDeInteres> EnlacesDeInteres
        {
            get { return this.EmpresaRegistro.EnlacesDeInteres; }
            set
            {
                this.EmpresaRegistro.EnlacesDeInteres = value;
                this.RaisePropertyChanged("EnlacesDeInteres");
            }
        }

        /// <summary>
        /// Esta propiedad me dice las redes sociales
        /// </summary>
        public List<RedSocial> RedesSociales
        {
            get { return this.EmpresaRegistro.RedesSociales; }
            set
            {
                this.EmpresaRegistro.RedesSociales = value;
                this.RaisePropertyChanged("RedesSociales");
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para ocultar las notas indicando que es requerido que las empresas registradas aqui deben estar situadas en las coordenadas del punto geografico que se introduzca
        /// </summary>
        public bool IsVisibleNotaLlegadoAlPunto
        {
            get
            {
                if (this.EmpresaRegistro.EmpresaId != 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Esta propiedad se utiliza para colocarle al boton que guarda la leyenda correcta dependiendo de si la empresa es nueva o es registro ya existente a modificar
        /// </summary>
        public String TextButtonGuardar
        {
            // The caption switches after the first successful save because GuardarAsync assigns
            // EmpresaId.
            get
            {
                if (this.EmpresaRegistro.EmpresaId == 0)
                {
                    return "Enviar registro";
                }
                return "Aplicar cambios";
            }
        }

        #endregion

        #region Commands y metodos

        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que permite poder buscar una imagen de tipo banner
        /// </summary>
        public ICommand CommandCargarFotoTipoBanner
        {
            get
            {
                // A new command instance is created on every read of the property. Binding reads
                // it once, so each button keeps its own instance.
                return new DelegateCommand(async () =>
                {
                    await this.CargarFotoTipoBannerAsync();
                });
            }
        }

        private MediaFile mediaFileFotoTipoBanner = null;

        /// <summary>
        /// Esta propiedad nos ayuda a saber si el usuario ha actualizado la foto
        /// </summary>
        private bool IsActualizarFotoTipoBanner = false;

        /// <summary>
        /// Este metodo se encarga de buscar una foto de tipo banner
        /// </summary>
        private async Task CargarFotoTipoBannerAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                MediaFile mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Medium,
                    MaxWidthHeight = 700
                });

                this.mediaFileFotoTipoBanner = mediaFile;

                if (this.mediaFileFotoTipoBanner == null)
                {
                    return;
                }

                // This assignment goes through the property, so bindings are notified. Of the
                // three images, only the banner has no storefront preview.
                this.SourceFotoBanner = this.mediaFileFotoTipoBanner.Path;

                this.IsActualizarFotoTipoBanner = true;
                this.EmpresaRegistro.FotoBannerBinario = WebService.GetBinario(this.mediaFileFotoTipoBanner.GetStream());
            }

        }


        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que permite poder buscar una imagen de un menu de una empresa
        /// </summary>
        public ICommand CommandCargarFotoDelMenu
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.CargarFotoDelMenuAsync();
                });
            }
        }

        private MediaFile mediaFileFotoDelMenu = null;

        /// <summary>
        /// Esta propiedad nos ayuda a saber si el usuario ha actualizado la foto
        /// </summary>
        private bool IsActualizarFotoDelMenu = false;

        /// <summary>
        /// Este metodo se encarga de buscar una imagen de un menu de una empresa
        /// </summary>
        private async Task CargarFotoDelMenuAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                MediaFile mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Medium,
                    MaxWidthHeight = 700
                });

                this.mediaFileFotoDelMenu = mediaFile;

                if (this.mediaFileFotoDelMenu == null)
                {
                    return;
                }

                this.SourceFotoDelMenu = this.mediaFileFotoDelMenu.Path;

                this.IsActualizarFotoDelMenu = true;
                this.EmpresaRegistro.FotoDelMenuBinario = WebService.GetBinario(this.mediaFileFotoDelMenu.GetStream());
            }

        }


        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que permite poder buscar una imagen de tipo Logo
        /// </summary>
        public ICommand CommandCargarLogo
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.CargarLogoAsync();
                });
            }
        }

        private MediaFile mediaFileLogo = null;

        /// <summary>
        /// Esta propiedad nos ayuda a saber si el usuario ha actualizado la foto
        /// </summary>
        private bool IsActualizarLogo = false;

        /// <summary>
        /// Este metodo se encarga de buscar una foto de tipo logo
        /// </summary>
        private async Task CargarLogoAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                // The logo is capped at 512 px, while the banner and menu images allow 700 px.
                MediaFile mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                {
                    PhotoSize = PhotoSize.Medium,
                    MaxWidthHeight = 512
                });

                this.mediaFileLogo = mediaFile;

                if (this.mediaFileLogo == null)
                {
                    return;
                }

                this.SourceLogo = this.mediaFileLogo.Path;

                this.IsActualizarLogo = true;
                this.EmpresaRegistro.LogoBinario = WebService.GetBinario(this.mediaFileLogo.GetStream());
            }

        }

        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que permite poder guardar los cambios realizados a esta empresa
        /// </summary>
        public ICommand CommandGuardar
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.GuardarAsync();
                });
            }
        }

        /// <summary>
        /// Este metodo se encarga de enviar al servidor la informacion de esta empresa a registrar o actualizar
        /// </summary>
        private async Task GuardarAsync()
        {
            bool status = true;

            // A cancelled confirmation leaves status false and nothing is sent.
            if (this.EmpresaRegistro.EmpresaId == 0)
            {
                status = await Application.Current.MainPage.DisplayAlert("Confirmar registro", "¿Realmente desea proceder a enviar el registro de su empresa?", "Si", "No");
            }

            if (status)
            {
                UserDialogs.Instance.ShowLoading("Por favor, espere...!");

                try
                {
                    WebService ws = new WebService("fenroza/guardarRegistroDeEmpresa.php");


                    ws.AddParametroJson("EmpresaRegistro", this.EmpresaRegistro);
                    // The session token goes in the same JSON body as the record, so the request
                    // does not depend on a separate header.
                    ws.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                    await ws.SendPostJsonAsync();

                    UserDialogs.Instance.HideLoading();

                    /// si la respuesta es exitosa
                    if (ws.StatusCodeIs200())
                    {
                        //Capturamos el resultado en un objeto de la clase ResultadoWebService
                        ResultadoWebService resultado = JsonConvert.DeserializeObject<ResultadoWebService>(ws.GetHttpRespuesta().Content);

                        //Si el chef ha actualizado la operación fue exitosa
                        if (resultado.IsOperacionExitosa)
                        {
                            //En caso de nuevo registro de empresa, hay que asignarlo
                            this.EmpresaRegistro.EmpresaId = resultado.IdAfectado;
                            RaisePropertyChanged("TextButtonGuardar");

                            //Solo puede entrar en este caso cuando es un registro nuevo de empresa
                            if (IsGuardarEmpresaRegistroEnStorage)
                            {
                                //Hay que remover el view del EmpresaRegistroPage cuando guarde exitosamente
                                await this.Navigation.PopAsync();
                                // This block runs only for the registration flow. The page is
                                // popped first, then persistence is turned off before the draft is
                                // blanked, so no later save can write it back.
                                this.IsGuardarEmpresaRegistroEnStorage = false;
                                await SecureStorage.SetAsync("EmpresaRegistro", "");
                            }

                            // The message is shown on MainPage, which stays valid after the pop.
                            await Application.Current.MainPage.DisplayAlert("Exito", resultado.Mensaje, "Aceptar");
                        }
                        else
                        {
                            //Si la operación fue no fue exitosa se le manda a traer al chef el mensaje que ha mandado el servidor
                            await Application.Current.MainPage.DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                        }

                    }
                    /// sino, la respuesta es otro código de HTTP
                    else
                    {
                        // Non-200 responses, bad JSON and network exceptions all end in the same
                        // generic message, with no detail shown to the user.
                        await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }


                }
                catch (Exception e)
                {
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");

                }

            }


        }

        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que navega hacia la pantalla de los grupos de las empresas
        /// </summary>
        public ICommand CommandGruposDeEmpresas
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.GruposDeEmpresasAsync();
                });
            }
        }

        /// <summary>
        /// Este metodo se encarga de navegar hacia la página de los grupos de las empresas
        /// </summary>
        private async Task GruposDeEmpresasAsync()
        {
            // Each sub-page receives the same record instance. Its changes are sent with the next
            // GuardarAsync. They are written to the draft only when
            // GuardarRegistroDeEmpresaEnElStorage is called.
            await this.Navigation.PushAsync(new EmpresaRegistroGruposPage(this.EmpresaRegistro));
        }


        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que navega hacia la pantalla de las cuentas bancarias de la empresa
        /// </summary>
        public ICommand CommandCuentasBancarias
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.CuentasBancariasAsync();
                });
            }
        }

        /// <summary>
        /// Este metodo se encarga de navegar hacia la página de las cuentas bancarias de la empresa
        /// </summary>
        private async Task CuentasBancariasAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroCuentasBancariasPage(this.EmpresaRegistro));
        }

        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que navega hacia la pantalla de las cuentas paypal de la empresa
        /// </summary>
        public ICommand CommandCuentasPayPal
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.CuentasPayPalAsync();
                });
            }
        }

        /// <summary>
        /// Este metodo se encarga de navegar hacia la página de las cuentas paypal de la empresa
        /// </summary>
        private async Task CuentasPayPalAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroCuentasPayPalPage(this.EmpresaRegistro));
        }


        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que navega hacia la pantalla de las redes sociales de la empresa
        /// </summary>
        public ICommand CommandRedesSociales
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.RedesSocialesAsync();
                });
            }
        }

        /// <summary>
        /// Este metodo se encarga de navegar hacia la página de las redes sociales de la empresa
        /// </summary>
        private async Task RedesSocialesAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroRedesSocialesPage(this.EmpresaRegistro));
        }


        /// <summary>
        /// Este comando se encarga de ejecutar el metodo que navega hacia la pantalla de los enlaces de interes de la empresa
        /// </summary>
        public ICommand CommandEnlacesDeInteres
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await this.EnlacesDeInteresAsync();
                });
            }
        }

        /// <summary>
        /// Este metodo se encarga de navegar hacia la página de los enlaces de interes de la empresa
        /// </summary>
        private async Task EnlacesDeInteresAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroEnlacesDeInteresPage(this.EmpresaRegistro));
        }

        #endregion

        #region Metodos que se utilizan para resetear los cambios en colores y fotos en caso del registro de empresa venga del menu del chef

        private string OldSourceFotoMenu { get; set; }

        private string OldSourceLogo { get; set; }

        private string OldColorMenu { get; set; }

        private string OldColorFondoBarraDeTitulo { get; set; }

        private string OldColorTextoBarraDeTitulo { get; set; }

        private string OldColorTextoSinSeleccionarBarraDeTitulo { get; set; }

        /// <summary>
        /// This must run before any preview setter, otherwise the snapshot would capture values
        /// that have already been changed. A null empresa leaves every Old value null, and a later
        /// restore then writes those nulls into the storefront.
        /// </summary>
        public void GuardarConfiguracionActualDeFotosAndColores(Empresa empresa)
        {
            if (empresa != null)
            {
                this.OldSourceFotoMenu = empresa.SourceFotoMenu;
                this.OldSourceLogo = empresa.SourceLogo;
                this.OldColorMenu = empresa.ColorMenu;
                this.OldColorFondoBarraDeTitulo = empresa.ColorFondoBarraDeTitulo;
                this.OldColorTextoBarraDeTitulo = empresa.ColorTextoBarraDeTitulo;
                this.OldColorTextoSinSeleccionarBarraDeTitulo = empresa.ColorTextoSinSeleccionarBarraDeTitulo;
            }
        }

        /// <summary>
        /// Each property is assigned to itself to re-run its setter, which pushes the current
        /// values into WebService.Empresa and the storefront, for example when this screen is shown
        /// again.
        /// </summary>
        internal void VisualizarConfiguracionDeFotosAndColores()
        {
            this.SourceFotoDelMenu = this.SourceFotoDelMenu;
            this.SourceLogo = this.SourceLogo;
            this.ColorDeFondoDelLogo = this.ColorDeFondoDelLogo;
            this.ColorDeFodoEnTitulos = this.ColorDeFodoEnTitulos;
            this.ColorDeTextoEnTitulos = this.ColorDeTextoEnTitulos;
            this.ColorDeIconosSinSeleccionar = this.ColorDeIconosSinSeleccionar;
        }

        /// <summary>
        /// Puts back the values captured at construction and notifies each storefront binding. The
        /// property names match those raised by the preview setters, so every previewed change is
        /// undone.
        /// </summary>
        internal void RetornarConfiguracionDeFotosAndColores()
        {
            if (WebService.Empresa != null)
            {
                WebService.Empresa.SourceFotoMenu = this.OldSourceFotoMenu;
                WebService.Empresa.SourceLogo = this.OldSourceLogo;
                WebService.Empresa.ColorMenu = this.OldColorMenu;
                WebService.Empresa.ColorFondoBarraDeTitulo = this.OldColorFondoBarraDeTitulo;
                WebService.Empresa.ColorTextoBarraDeTitulo = this.OldColorTextoBarraDeTitulo;
                WebService.Empresa.ColorTextoSinSeleccionarBarraDeTitulo = this.OldColorTextoSinSeleccionarBarraDeTitulo;

                // Throws if the storefront view model does not exist while WebService.Empresa is
                // set.
                TiendaOnlineViewModel.Current.RaisePropertyChanged("SourceFotoMenu");
                TiendaOnlineViewModel.Current.RaisePropertyChanged("SourceLogoEmpresa");
                TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorMenu");
                TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorFondoBarraDeTitulo");
                TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorTextoBarraDeTitulo");
                TiendaOnlineViewModel.Current.RaisePropertyChanged("ColorTextoSinSeleccionarBarraDeTitulo");
            }
        }

        #endregion

    }
}
