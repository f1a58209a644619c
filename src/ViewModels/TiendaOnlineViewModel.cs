/*
 * Drives the online shop home screen as one shared view model. It loads the selected shop's data
 * from web services, copies its branding and content into bindable properties and collections, and
 * runs product search, session-related views and user actions through commands. Initialize must
 * run first to create the collections. CargarDatosDeTiendaOnline then shows placeholder items,
 * works out a shop id from the static settings, secure storage or a deep link, and either queries
 * that shop or opens the shop list popup. The static WebService settings (EmpresaId, Empresa,
 * EmpresaGrupoId, DeepLink) and UserSesion.userSesion are shared state that many members read and
 * write, and the search result areas, suggestions and back button are switched together through
 * visibility flags.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Clases;
using Fenroza.Lib.DinamicLink.Base;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Views;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Fenroza.ViewModels
{
    /// <summary>
    /// Reached only through Current, because the constructor is private and empty. Every collection
    /// stays null until Initialize runs, so any member that calls Clear, Add or Any on them before
    /// that throws a NullReferenceException.
    /// </summary>
    public class TiendaOnlineViewModel : ViewModelBase
    {
        /// <summary>
        /// Created when the type is first used. Every read of Current returns this same instance,
        /// so all state below is shared by whoever binds to it.
        /// </summary>
        private static TiendaOnlineViewModel instanciaUnica = new TiendaOnlineViewModel();
        ObservableCollection<EmpresaGrupo> _GruposDeEmpresas;
        ObservableCollection<HomeFotoDePortadaViewModel> _FotosDePortada;
        ObservableCollection<FiltroHashtagViewModel> _HashtagsDePortada;
        ObservableCollection<ProductoBuscadoViewModel> _ProductosDestacados;

        ObservableCollection<ProductoBuscadoViewModel> _ProductosBuscadosEnHome;
        ObservableCollection<BusquedaSugeridaViewModel> _BusquedasSugeridas;

        public ObservableCollection<RedSocialButtonViewModel> _RedesSociales;
        public ObservableCollection<MedioDePagoAceptadoViewModel> _MediosDePagosAceptados;
        public ObservableCollection<MenuDelUsuarioItemViewModel> _OpcionesMenuDelUsuario;

        private bool _IsVisibleQuizasQuisisteBuscar;
        private bool _IsVisibleProductosBuscadosEnHome;
        private bool _IsVisibleButtonBackHome;
        private string _TextoBuscadorDeProductosEnHome;

        private string _TitleCarritoDeCompras;
        private string _ColorFondoBarraDeTitulo;
        private string _ColorTextoSinSeleccionarBarraDeTitulo;
        private string _ColorTextoBarraDeTitulo;

        private bool _IsCargandoHome;

        private string _SourceFotoMenu;
        private string _SourceIconoPais;

        private string _ColorMenu;
        private string _SourceLogoEmpresa;
        public bool _IsMultiEmpresas;
       
        public ObservableCollection<EmpresaGrupo> GruposDeEmpresas
        {
            get
            {
                return _GruposDeEmpresas;
            }
            set
            {
                _GruposDeEmpresas = value;
                RaisePropertyChanged("GruposDeEmpresas");
            }
        }


        public ObservableCollection<HomeFotoDePortadaViewModel> FotosDePortada
        {
            get
            {
                return _FotosDePortada;
            }
            set
            {
                _FotosDePortada = value;
                RaisePropertyChanged("FotosDePortada");
            }
        }

        public ObservableCollection<FiltroHashtagViewModel> HashtagsDePortada
        {
            get
            {
                return _HashtagsDePortada;
            }
            set
            {
                _HashtagsDePortada = value;
                RaisePropertyChanged("HashtagsDePortada");
            }
        }

        public ObservableCollection<ProductoBuscadoViewModel> ProductosDestacados
        {
            get
            {
                return _ProductosDestacados;
            }
            set
            {
                _ProductosDestacados = value;
                RaisePropertyChanged("ProductosDestacados");
            }
        }


        public ObservableCollection<ProductoBuscadoViewModel> ProductosBuscadosEnHome
        {
            get
            {
                return _ProductosBuscadosEnHome;
            }
            set
            {
                _ProductosBuscadosEnHome = value;
                RaisePropertyChanged("ProductosBuscadosEnHome");
            }
        }

        public ObservableCollection<BusquedaSugeridaViewModel> BusquedasSugeridas
        {
            get
            {
                return _BusquedasSugeridas;
            }
            set
            {
                _BusquedasSugeridas = value;
                RaisePropertyChanged("BusquedasSugeridas");
            }
        }

        public ObservableCollection<RedSocialButtonViewModel> RedesSociales
        {
            get
            {
                return _RedesSociales;
            }
            set
            {
                _RedesSociales = value;
                RaisePropertyChanged("RedesSociales");
            }
        }

        public ObservableCollection<MedioDePagoAceptadoViewModel> MediosDePagosAceptados
        {
            get
            {
                return _MediosDePagosAceptados;
            }
            set
            {
                _MediosDePagosAceptados = value;
                RaisePropertyChanged("MediosDePagosAceptados");
            }
        }
        public ObservableCollection<MenuDelUsuarioItemViewModel> OpcionesMenuDelUsuario
        {
            get
            {
                return _OpcionesMenuDelUsuario;
            }
            set
            {
                _OpcionesMenuDelUsuario = value;
                RaisePropertyChanged("OpcionesMenuDelUsuario");
            }
        }
        /// <summary>
        /// An auto-property with no change notification. Initialize assigns it a new empty
        /// collection, and nothing else in this class fills it.
        /// </summary>
        public ObservableCollection<EnlaceDeInteresViewModel> EnlacesDeInteres { get; set; }

        private TiendaOnlineViewModel()
        {

        }

        public bool IsVisibleQuizasQuisisteBuscar
        {
            get
            {
                return _IsVisibleQuizasQuisisteBuscar;
            }
            set
            {
                _IsVisibleQuizasQuisisteBuscar = value;
                RaisePropertyChanged("IsVisibleQuizasQuisisteBuscar");
            }
        }

        public bool IsVisibleProductosBuscadosEnHome
        {
            get
            {
                return _IsVisibleProductosBuscadosEnHome;
            }
            set
            {
                _IsVisibleProductosBuscadosEnHome = value;
                RaisePropertyChanged("IsVisibleProductosBuscadosEnHome");
            }
        }

        public bool IsVisibleButtonBackHome
        {
            get
            {
                return _IsVisibleButtonBackHome;
            }
            set
            {
                _IsVisibleButtonBackHome = value;
                RaisePropertyChanged("IsVisibleButtonBackHome");
            }
        }

        public String TextoBuscadorDeProductosEnHome
        {
            get
            {
                return _TextoBuscadorDeProductosEnHome;
            }
            set
            {
                _TextoBuscadorDeProductosEnHome = value;
                RaisePropertyChanged("TextoBuscadorDeProductosEnHome");
                // Null or empty text puts the home back in its normal state: both result areas and
                // the back button are hidden, and suggestions and found products are dropped.
                // Non-empty text is only stored and notified; the search itself runs later through
                // CommandBuscarProductosEnHome. Both collections must already exist, which is why
                // Initialize creates them before it sets this property.
                if (string.IsNullOrEmpty(_TextoBuscadorDeProductosEnHome))
                {
                    IsVisibleQuizasQuisisteBuscar = false;
                    IsVisibleProductosBuscadosEnHome = false;
                    BusquedasSugeridas.Clear();
                    ProductosBuscadosEnHome.Clear();
                    IsVisibleButtonBackHome = false;
                }
            }
        }

        public String TitleCarritoDeCompras
        {
            get
            {
                return _TitleCarritoDeCompras;
            }
            set
            {
                _TitleCarritoDeCompras = value;
                RaisePropertyChanged("TitleCarritoDeCompras");
            }
        }

        public String ColorFondoBarraDeTitulo
        {
            get
            {
                return _ColorFondoBarraDeTitulo;
            }
            set
            {
                _ColorFondoBarraDeTitulo = value;
                RaisePropertyChanged("ColorFondoBarraDeTitulo");
            }
        }

        public String ColorTextoSinSeleccionarBarraDeTitulo
        {
            get
            {
                return _ColorTextoSinSeleccionarBarraDeTitulo;
            }
            set
            {
                _ColorTextoSinSeleccionarBarraDeTitulo = value;
                RaisePropertyChanged("ColorTextoSinSeleccionarBarraDeTitulo");
            }
        }


        public String ColorTextoBarraDeTitulo
        {
            get
            {
                return _ColorTextoBarraDeTitulo;
            }
            set
            {
                _ColorTextoBarraDeTitulo = value;
                RaisePropertyChanged("ColorTextoBarraDeTitulo");
            }
        }

        /// <summary>
        /// Initialize sets this true. ConsultarAndVisualizarDatosDeTiendaOnlineSeleccionada and
        /// BuscarProductosEnHomeAsync set it true at the start and false at the end. An exception
        /// that escapes either method leaves it true.
        /// </summary>
        public bool IsCargandoHome
        {
            get
            {
                return _IsCargandoHome;
            }
            set
            {
                _IsCargandoHome = value;
                RaisePropertyChanged("IsCargandoHome");
            }
        }

        /// <summary>
        /// Always returns the single instance built by the static field initializer. Callers still
        /// have to run Initialize on it before they use any collection.
        /// </summary>
        public static TiendaOnlineViewModel Current
        {
            get
            {
                return instanciaUnica;
            }
        }

       /// <summary>
       /// Entry point for loading the home. InicializarDatos shows placeholders first, then the
       /// saved credentials are read from secure storage and passed to the shop query together with
       /// the resolved shop id. Example: with IsMultiEmpresas false and WebService.EmpresaId 5, the
       /// id resolves to 5 and shop 5 is queried; in multi-shop mode with nothing stored and no
       /// deep link it resolves to 0 and the shop list is opened.
       /// </summary>
       internal async Task CargarDatosDeTiendaOnline(INavigation navigation = null)
        {
            await InicializarDatos();

            String username = await Xamarin.Essentials.SecureStorage.GetAsync("Username");
            String password = await Xamarin.Essentials.SecureStorage.GetAsync("Password");

            int ultimaEmpresaIdSeleccinada = await GetUltimaEmpresaIdSeleccionada();
            // The else branch is also reached in single-shop mode when the configured EmpresaId is
            // 0. AbrirListadoDeEmpresas then does nothing because it requires multi-shop mode, so
            // only the placeholders remain on screen.
            if (ultimaEmpresaIdSeleccinada != 0)
            {
                await ConsultarAndVisualizarDatosDeTiendaOnlineSeleccionada(ultimaEmpresaIdSeleccinada, username, password);
            }
            else // Si EmpresaId==0, el cliente debe seleccionar una empresa (tienda online)
            {
                // Porque no se ha seccionado ninguna empresa y esta tienda online es multi-empresa, abrir un listado de empresas.
                await AbrirListadoDeEmpresas(navigation);
            }
        }


        private async Task AutoIniciarSesion()
        {
            String username = await Xamarin.Essentials.SecureStorage.GetAsync("Username");
            String password = await Xamarin.Essentials.SecureStorage.GetAsync("Password");

            if(!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                var loginWebService = new LoginWebService(username, password);
                UserSesion autentificado = await loginWebService.Autentificarse();
                if (autentificado != null)
                {
                    await UserSesion.EstablecerSesion(autentificado);
                }
            }
        }

        /// <summary>
        /// Refreshes everything that depends on the current session. The computed properties have
        /// no backing fields, so they are notified by name, and the user menu is rebuilt from
        /// scratch. Callers run this after the session is set or closed.
        /// </summary>
        internal async Task ActualizarVistasRelacionadasConSesion(bool is_solo_user = false)
        {
            RaisePropertyChanged("TitleMenuDelUsuario");
            RaisePropertyChanged("FotoDelUsuario");
            RaisePropertyChanged("IsVisibleEditarCliente");
            RaisePropertyChanged("NombreDelCliente");
            RaisePropertyChanged("IsVisibleButtonsIngresarAndRegistrarse");
            // A fresh MenuDelUsuarioViewModel loads the items, and a new collection replaces
            // OpcionesMenuDelUsuario so that its setter notifies the view. It uses the navigation
            // of Application.Current.MainPage, which must already exist.
            var menuDelUsuario = new MenuDelUsuarioViewModel(Application.Current.MainPage.Navigation);
            await menuDelUsuario.LoadItemsDelMenu();
            OpcionesMenuDelUsuario = new ObservableCollection<MenuDelUsuarioItemViewModel>(menuDelUsuario.ItemsMenu);
            // When is_solo_user is true, only the user-related views are refreshed and the
            // featured products list is not notified again.
            if(!is_solo_user)
            {
                RaisePropertyChanged("ProductosDestacados");
            }
        }

        async Task ActualizarItemsMenuDelUsuario()
        {
            /**
             * Limpiar todos los items
             */
            try
            {
                OpcionesMenuDelUsuario.Clear();

                /**
                 * Solo los clientes registrados pueden consultar sus pedidos
                 **/
                if (!UserSesion.userSesion.IsInvitado)
                {
                    AddItemPedidosRealizados();
                }

                /**
                 * Mostramos estos ajustes solo a los clientes registrados
                 **/
                if (!UserSesion.userSesion.IsInvitado)
                {
                    /***
                     * Gestiones administrativas solo disponible en multi-empresas
                     */
                    if(UserSesion.userSesion.IsGestionesAdministrativas())
                    {
                        AddItemGestionesAdministrativas();
                    }

                    AddItemCambiarClaveDeAcceso();
                    AddItemCambiarDireccionDeCorreo();
                }

                /**
                * Mostramos este menú solo si la tienda es multi-empresa
                **/
                if (!UserSesion.userSesion.IsInvitado && Fenroza.Lib.WebServices.Base.WebService.IsMultiEmpresas)
                {
                    AddItemRegistraAquiTuEmpresaOrNegocio();
                }

            }
            catch (Exception) { }
            RaisePropertyChanged("OpcionesMenuDelUsuario");
        }

        void AddItemPedidosRealizados()
        {
            /**
            * Opción: Pedidos realizados
            */
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF07A",
                IconAwesomeColor = "Green",
                Nombre = "Mis pedidos",
                TargetType = typeof(PedidosEnviadosPage)
            };
            OpcionesMenuDelUsuario.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }


        void AddItemCambiarClaveDeAcceso()
        {
            /**
            * Opción para cambiar la clave de acceso 
            */
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF084",
                IconAwesomeColor = "Violet",
                Nombre = "Cambiar clave de acceso",
                TargetType = typeof(CambiarPasswordContent)
            };
            OpcionesMenuDelUsuario.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        void AddItemGestionesAdministrativas()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF0E7",
                IconAwesomeColor = "Brown",
                Nombre = "Gestiones administrativas",
                TargetType = typeof(GestionesAdministrativasPage)
            };
            OpcionesMenuDelUsuario.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        void AddItemCambiarDireccionDeCorreo()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF003",
                IconAwesomeColor = "Pink",
                Nombre = "Cambiar direccíon de correo",
                TargetType = typeof(CambiarDireccionDeCorreoContent)
            };
            OpcionesMenuDelUsuario.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        /**
       * Opción para registrar aquí tu empresa o negocio
       */
        void AddItemRegistraAquiTuEmpresaOrNegocio()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF25D",
                IconAwesomeColor = "Red",
                Nombre = "Registra aquí tu empresa o negocio",
                Page = new EmpresaRegistroPage()
            };
            OpcionesMenuDelUsuario.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }


        /// <summary>
        /// Each read of this property builds a new DelegateCommand. A reload passes no shop id, so
        /// the current WebService.EmpresaId is queried with EmpresaIdIsChanged false and empty
        /// credentials.
        /// </summary>
        public ICommand CommandReloadHomeContent
        {
            get
            {
                return new DelegateCommand(async () => {
                    await ConsultarAndVisualizarDatosDeTiendaOnlineSeleccionada();
                });
            }
        }
        /// <summary>
        /// Consultar y visualizar los datos de la tienda onlie 
        /// seleccionada 
        /// </summary>
        /// <param name="empresa_id"></param>
        /// <returns></returns>
        public async Task ConsultarAndVisualizarDatosDeTiendaOnlineSeleccionada(int empresa_id = 0, String username = "", String password = "")
        {
            // The loading flag goes up before the query so the view can show progress. It comes
            // down at the end whatever the response is, unless an exception escapes.
            IsCargandoHome = true;
            // An empresa_id of 0 keeps the current global shop; any other value overrides it and
            // marks the shop as changed. Example: with WebService.EmpresaId 3, a call with 0
            // queries shop 3 with the flag false, and a call with 8 queries shop 8 with the flag
            // true.
            int EmpresaId = Fenroza.Lib.WebServices.Base.WebService.EmpresaId;
            bool EmpresaIdIsChanged = false;

            if (empresa_id != 0)
            {
                EmpresaId = empresa_id;
            }

            /**
             * Si id de empresa es diferente "0", entonces la empresa
             * si cambio.
             * 
             **/
            if (empresa_id != 0)
            {
                EmpresaIdIsChanged = true;
            }

            /**
             * Aplicar Id de empresa seleccionada de la tienda online actual
             */
            TiendaOnlineWebService tiendaOnlineWebService = new TiendaOnlineWebService(EmpresaId, EmpresaIdIsChanged, username, password);

            TiendaOnline tiendaOnline;
            tiendaOnline = await tiendaOnlineWebService.ConsultarDatos();
            // A null response skips every update below, so the placeholders from InicializarDatos
            // stay on screen. Only the session views are refreshed afterwards.
            if (tiendaOnline != null)
            {

                /**
                 * Aplicar EmpresaID si la variable es diferente a 0 (Empresa cambiada)
                 */
                if (empresa_id != 0)
                {
                    // Only a shop switch overwrites the global Empresa and EmpresaId, taking both
                    // from the response. A plain reload keeps the Empresa object that was stored
                    // earlier.
                    WebService.Empresa = tiendaOnline.Empresa;
                    WebService.EmpresaId = tiendaOnline.Empresa.EmpresaId;
                }

                /**
                 * Si se recibe informacion de la empresa
                 **/
                if (WebService.Empresa!=null)
                {
                    // Title, logo and colors come from the global Empresa, so after a reload they
                    // reflect the stored object rather than the new response. When no Empresa is
                    // set, the defaults from Initialize remain.
                    this.TitleHome = WebService.Empresa.Nombre;
                    this.SourceLogoEmpresa = WebService.Empresa.SourceLogo;

                    this.ColorMenu = WebService.Empresa.ColorMenu;
                    this.ColorFondoBarraDeTitulo = WebService.Empresa.ColorFondoBarraDeTitulo;
                    this.ColorTextoSinSeleccionarBarraDeTitulo = WebService.Empresa.ColorTextoSinSeleccionarBarraDeTitulo;
                    this.ColorTextoBarraDeTitulo = WebService.Empresa.ColorTextoBarraDeTitulo;
                    this.SourceFotoMenu = WebService.Empresa.SourceFotoMenu;
                    this.SourceIconoPais = WebService.Empresa.SourceIconoPais;
                }

                /**
                 * Establecer sesion
                 */
                if (tiendaOnline.UserSesion != null)
                {
                    // EstablecerSesion is awaited before permissions are assigned, so the
                    // permissions end up on whichever session object is current after that call.
                    await UserSesion.EstablecerSesion(tiendaOnline.UserSesion);
                }


                /**
                 * Permisos
                 */
                UserSesion.userSesion.Permisos = tiendaOnline.PermisosAsignados;
                // The flyout header is refreshed only when the shell exists and its header is an
                // AppShellFlyoutHeader. This happens after permissions are set, so the header can
                // read them. The cast assumes the header's BindingContext is an
                // AppShellFlyoutHeaderViewModel.
                if (Shell.Current?.FlyoutHeader is AppShellFlyoutHeader cabecera) await ((AppShellFlyoutHeaderViewModel)cabecera.BindingContext).ActualizarVista();

                /**
                * Mostrar la foto de portada
                */
                this.FotosDePortada = tiendaOnline.FotosDePortadasConViewModel();

                /**
                * Mostrar los hastags de la portada.
                */
                this.HashtagsDePortada = tiendaOnline.HashtagsDePortadaConViewModel();

                /**
                 * Mostrar lista de productos destacados
                 */
                this.ProductosDestacados = tiendaOnline.ProductosDestacadosConViewModel();

                /**
                * Mostrar redes sociales.
                */

                this.RedesSociales = tiendaOnline.RedesSocialesConViewModel();
                // Each content list is replaced by a new collection built from the response rather
                // than cleared and refilled. That drops the placeholder items added by
                // InicializarDatos, and any handler attached to an old collection stops receiving
                // changes.
                RaisePropertyChanged("RedesSociales");

                /**
                * Mostrar medios de pagos aceptados
                */
                this.MediosDePagosAceptados = tiendaOnline.MediosDePagosAceptadosConViewModel();

                RaisePropertyChanged("MediosDePagosAceptados");

                /**
                 * verificar si se recibio un deep_link 
                 */
                if (WebService.Empresa != null && !String.IsNullOrEmpty(WebService.DeepLink))
                {
                    // A deep link is only acted on once a shop is known. If it carries a product
                    // code, that code is looked up while a loading dialog is shown.
                    EnlaceProfundo enlaceProfundo = new EnlaceProfundo(WebService.DeepLink);

                    string Codigo = enlaceProfundo.GetValueProductoCodigo();
                    if(!string.IsNullOrEmpty(Codigo))
                    {
                        UserDialogs.Instance.ShowLoading("Por favor, espere...!");
                        // The product search service receives the code twice: once as its
                        // constructor argument and once as the ProductoCodigo JSON parameter.
                        var webService = new BuscarProductosWebService(Codigo, false);
                        webService.AddParametroJson("ProductoCodigo", Codigo);
                        await webService.SendPostJsonAsync();
                        // Any status other than 200 skips opening the product, but the deep-link
                        // clearing and HideLoading below still run.
                        if (webService.StatusCodeIs200())
                        {
                            RespuestaBuscadorDeProductos respuesta = JsonConvert.DeserializeObject<RespuestaBuscadorDeProductos>(webService.GetHttpRespuesta().Content);
                            respuesta.EstablecerSourceInFotos();
                            // A product is opened across branches only on an exact single match.
                            // Zero matches or several matches leave the screen unchanged; for
                            // example, a code that matches 2 products opens nothing.
                            if (respuesta.Productos.Count == 1)
                            {
                                ProductoBuscadoViewModel productoVM = new ProductoBuscadoViewModel(respuesta.Productos[0]);
                                await productoVM.VisualizarProductoEnSucursalesAsync();
                            }
                        }

                        /**
                         * Si la accion es "producto", entonces dejar el wbservice.DeepLink en blanco.
                         */
                        if(enlaceProfundo.GetValueActionName().Equals("producto"))
                        {
                            WebService.DeepLink = "";
                        }

                        UserDialogs.Instance.HideLoading();
                    }
                }
            }

            /**
             * Actualizar algunas vistas relacionadas con la sesion del usuario
             */
            await ActualizarVistasRelacionadasConSesion();
            IsCargandoHome = false;
        }




        /**
         * Abrir el popup del listado de empresas (Listado del menú de multi-empresas), 
         * si el cliente no ha seleccionado una empresa (tienda online) 
         * desde el menú.
         *
         * Si la variable "WebService.Empresa" es NULL,esto indica que
         * no existe una empresa seleccionada a visualizar.
         */
        async Task AbrirListadoDeEmpresas(INavigation navigation = null)
        {
            // The popup opens only when no Empresa is stored and the build is multi-shop. In
            // single-shop mode, or with an Empresa already set, nothing happens. The popup is
            // pushed with animation.
            if (Fenroza.Lib.WebServices.Base.WebService.Empresa == null && Fenroza.Lib.WebServices.Base.WebService.IsMultiEmpresas)
            {
                var popupPage = EmpresasPage.Current;
                await PopupNavigation.Instance.PushAsync(popupPage, true);
            }     
        }



    /**
     * Retornar el ID de la empresa si es multi-empresa, pero si
     * no es multi-empresa, retornar la empresa predeterminada donde esta alojada
     * la tienda online.
     */
        async Task<int> GetUltimaEmpresaIdSeleccionada()
        {
            /**
             * Si la tienda online no es multi-empresa, retornar
             * la empresa id predeterminada.
             */
            if(!Fenroza.Lib.WebServices.Base.WebService.IsMultiEmpresas)
            {
                // In single-shop mode, secure storage and deep links are both ignored and the
                // configured id is returned unchanged, even when it is 0.
                return Fenroza.Lib.WebServices.Base.WebService.EmpresaId;
            }

            /**
             * Consultar si el cliente ha seleccionado anteriormente una empresa o no.
             */
            String ultimo_empresa_id = await Xamarin.Essentials.SecureStorage.GetAsync("UltimoEmpresaId");

            /**
             * Verificar si se recibio un deep_link indicando la empresa
             */
            if (!string.IsNullOrEmpty(Fenroza.Lib.WebServices.Base.WebService.DeepLink))
            {
                // A deep link with a numeric EmpresaId overrides the stored id and is saved, so
                // that shop stays selected on later starts. A missing or non-numeric value leaves
                // the stored id in place. Example: stored "4" and a link with EmpresaId "9"
                // returns 9 and saves "9".
                EnlaceProfundo enlaceProfundo = new EnlaceProfundo(Fenroza.Lib.WebServices.Base.WebService.DeepLink);
                if (!string.IsNullOrEmpty(enlaceProfundo.GetValueEmpresaId()) && int.TryParse(enlaceProfundo.GetValueEmpresaId(), out _))
                {
                    ultimo_empresa_id = enlaceProfundo.GetValueEmpresaId();
                    await Xamarin.Essentials.SecureStorage.SetAsync("UltimoEmpresaId", ultimo_empresa_id);
                  
                    /**
                     * Si la accion es "tienda", entonces dejar el wbservice.DeepLink en blanco.
                     */    
                    if (enlaceProfundo.GetValueActionName().Equals("tienda"))
                    {
                        // Only a "tienda" action is consumed here. A link with any other action
                        // keeps DeepLink set, so
                        // ConsultarAndVisualizarDatosDeTiendaOnlineSeleccionada can still read a
                        // product code from it.
                        WebService.DeepLink = "";
                    }
                }
            }

            /**
             * Si el cliente no ha seleccionado la empresa, o no se ha recibido un deep link
             * entonces retornar 0 indicando que no hay empresa seleccionada.
             */
            if (String.IsNullOrEmpty(ultimo_empresa_id))
            {
                return 0;
            }

            // The stored value is expected to be numeric. A non-numeric value is treated as
            // no shop selected (0).
            int empresaIdGuardada;
            return int.TryParse(ultimo_empresa_id, out empresaIdGuardada) ? empresaIdGuardada : 0;

        }

        /// <summary>
        /// Resets the home to a loading skeleton. Search results, suggestions, social links and the
        /// user menu are emptied, then fixed numbers of blank items are added with their opacity
        /// effect: 1 cover photo, 5 hashtags and 2 featured products. MediosDePagosAceptados,
        /// GruposDeEmpresas and EnlacesDeInteres are left as they are. Initialize must have run
        /// first.
        /// </summary>
        public async Task InicializarDatos()
        {
            this.RedesSociales.Clear();
            this.ProductosBuscadosEnHome.Clear();
            this.BusquedasSugeridas.Clear();
            this.OpcionesMenuDelUsuario.Clear();
            /**
             * Agregar 1 foto de portada vacia
             */
            this.FotosDePortada.Clear();
            HomeFotoDePortadaViewModel fotoDePortadaViewModel;
            fotoDePortadaViewModel = new HomeFotoDePortadaViewModel();
            this.FotosDePortada.Add(fotoDePortadaViewModel);
            fotoDePortadaViewModel.AplicarEfectOpacity();
            RaisePropertyChanged("FotosDePortada");

            /**
            * Agregar 5 hashtags de la portada vacios
            */
            this.HashtagsDePortada.Clear();
            FiltroHashtagViewModel hashtagViewModel;
            for (int i = 0; i < 5; i++)
            {
                hashtagViewModel = new FiltroHashtagViewModel();
                this.HashtagsDePortada.Add(hashtagViewModel);
                hashtagViewModel.AplicarEfectOpacity();
            }
            RaisePropertyChanged("HashtagsDePortada");
            // IsVisibleHashtasDePortada is computed from the hashtag count, so it has to be
            // notified by name. With the 5 placeholders it reads true.
            RaisePropertyChanged("IsVisibleHashtasDePortada");

            /**
             * Agregar 2 portlets de productos destacados vacios
             */
            this.ProductosDestacados.Clear();
            ProductoBuscadoViewModel productoBuscadoViewModel;
            for (int i = 0; i < 2; i++)
            {
                productoBuscadoViewModel = new ProductoBuscadoViewModel();
                this.ProductosDestacados.Add(productoBuscadoViewModel);
                // AplicarEfectOpacityAsync is not awaited, so the loop continues and the method
                // returns while the effects may still be running.
                productoBuscadoViewModel.AplicarEfectOpacityAsync();
            }
            RaisePropertyChanged("ProductosDestacados");
        }

        /// <summary>
        /// Copies the hashtag model out of each item in HashtagsDePortada, keeping display order.
        /// During loading the result includes the blank placeholders. An empty collection gives an
        /// empty list, and a null collection throws.
        /// </summary>
        public List<Hashtag> GetHashtags()
        {
            List<Hashtag> hashtags = new List<Hashtag>();
            foreach (FiltroHashtagViewModel filtroHashtagViewModel in HashtagsDePortada)
            {
                hashtags.Add(filtroHashtagViewModel.getHashtag());
            }
            return hashtags;
        }

        /// <summary>
        /// Must run once before any other member that touches the collections. Every collection is
        /// replaced with a new empty one, the search state is reset, and the title bar gets default
        /// colors and a loading title until a shop's branding arrives.
        /// </summary>
        public void Initialize()
        {
            this.OpcionesMenuDelUsuario = new ObservableCollection<MenuDelUsuarioItemViewModel>();
            this.GruposDeEmpresas = new ObservableCollection<EmpresaGrupo>();
            this.FotosDePortada = new ObservableCollection<HomeFotoDePortadaViewModel>();
            this.HashtagsDePortada = new ObservableCollection<FiltroHashtagViewModel>();
            this.ProductosDestacados = new ObservableCollection<ProductoBuscadoViewModel>();
            this.RedesSociales = new ObservableCollection<RedSocialButtonViewModel>();
            this.EnlacesDeInteres = new ObservableCollection<EnlaceDeInteresViewModel>();
            this.MediosDePagosAceptados = new ObservableCollection<MedioDePagoAceptadoViewModel>();
            this.BusquedasSugeridas = new ObservableCollection<BusquedaSugeridaViewModel>();
            // BusquedasSugeridas and ProductosBuscadosEnHome are created before the search text is
            // set to an empty string below. That setter clears both collections and would fail if
            // they were null.
            this.ProductosBuscadosEnHome = new ObservableCollection<ProductoBuscadoViewModel>();

            /**
             * apriori IsVisibleQuizasQuisisteBuscar pero puede cambiar seguin el estado.
             */
            this.IsVisibleQuizasQuisisteBuscar = false;

            /**
             * apriori IsVisibleProductosEnHome pero puede cambiar seguin el estado.
             */
            this.IsVisibleProductosBuscadosEnHome = false;

            /**
             * apriori IsVisibleButtonBackHome pero puede cambiar seguin el estado.
             */
            this.IsVisibleButtonBackHome = false;

            /**
             * Apriori empezar limpio el texto en entry del buscador de productos. 
             */
            this.TextoBuscadorDeProductosEnHome = "";

            /**
 * Apriori el titulo de carrito de compras es "Carrito".
 */
            this.TitleCarritoDeCompras = "Carrito";

            /**
             * Apriori el título de la barra principal de home.
             */
            this.TitleHome = "Cargando " + AppInfo.Name;

            /**
             * Apriori color de la barra de título
             */
            this.ColorMenu = "White";
            this.ColorFondoBarraDeTitulo = "White";
            this.ColorTextoSinSeleccionarBarraDeTitulo = "Gray";
            this.ColorTextoBarraDeTitulo = "Black";
            this.SourceFotoMenu = "";

            // IsMultiEmpresas copies the global flag once, here. Later changes to
            // WebService.IsMultiEmpresas are not reflected in this property.
            IsMultiEmpresas = Fenroza.Lib.WebServices.Base.WebService.IsMultiEmpresas;

            // IsCargandoHome starts true, so the view shows loading until the first shop query
            // finishes. NoMinimizar is static, so resetting it affects every reader.
            IsCargandoHome = true;
            NoMinimizar = false;
        }

        public String SourceFotoMenu
        {
            get
            {
                return _SourceFotoMenu;
            }
            set
            {
                _SourceFotoMenu = value;
                RaisePropertyChanged("SourceFotoMenu");
            }
        }

        public String SourceIconoPais
        {
            get
            {
                return _SourceIconoPais;
            }
            set
            {
                _SourceIconoPais = value;
                RaisePropertyChanged("SourceIconoPais");
            }
        }

        public String ColorMenu
        {
            get
            {
                return _ColorMenu;
            }
            set
            {
                _ColorMenu = value;
                RaisePropertyChanged("ColorMenu");
            }
        }


        public String SourceLogoEmpresa
        {
            get
            {
                return _SourceLogoEmpresa;
            }
            set
            {
                _SourceLogoEmpresa = value;
                RaisePropertyChanged("SourceLogoEmpresa");
            }
        }

        /// <summary>
        /// Built on each read as "Ver." followed by AppInfo.VersionString, with no space between
        /// them.
        /// </summary>
        public String VesionApp
        {
            get
            {
                return "Ver." + AppInfo.VersionString;
            }
        }

        public bool IsMultiEmpresas
        {
            get
            {
                return _IsMultiEmpresas;
            }
            set
            {
                _IsMultiEmpresas = value;
                RaisePropertyChanged("IsMultiEmpresas");
            }
        }

        /// <summary>
        /// Zero or one group, or a null collection, resets the global EmpresaGrupoId to 0 as a side
        /// effect and returns false. Example: with 1 group the id becomes 0 and the result is
        /// false; with 3 groups the result is true and the id is left unchanged.
        /// </summary>
        public bool IsVariosGruposDeEmpresas
        {
            get
            {
                if(this.GruposDeEmpresas == null || this.GruposDeEmpresas.Count <= 1)
                {
                    WebService.EmpresaGrupoId = 0;
                }

                if (this.GruposDeEmpresas == null || this.GruposDeEmpresas.Count <= 1)
                {
                    return false;
                }
               
                return true;
            }
        }

        private EmpresaGrupo _GrupoDeEmpresaSeleccionada;

        private EmpresasPage EmpresasPage;

        public EmpresaGrupo GrupoDeEmpresaSeleccionada
        {
            get
            {
                return _GrupoDeEmpresaSeleccionada;
            }
            set
            {
                // Every assignment, including the same value or null, updates the global
                // EmpresaGrupoId (0 for null, otherwise the group's Id) and then starts saving the
                // choice on the server.
                _GrupoDeEmpresaSeleccionada = value;
                RaisePropertyChanged("GrupoDeEmpresaSeleccionada");
                if(_GrupoDeEmpresaSeleccionada==null)
                {
                    WebService.EmpresaGrupoId = 0;
                }
                else
                {
                    WebService.EmpresaGrupoId = _GrupoDeEmpresaSeleccionada.Id;
                }
                GuardarSeleccionDeGrupoDeEmpresa();
            }
        }

        /// <summary>
        /// Runs as async void, so the setter that calls it does not wait for it and never sees its
        /// outcome. Any exception from building or sending the request is caught and dropped.
        /// </summary>
        async void GuardarSeleccionDeGrupoDeEmpresa()
        {
            try
            {
                var webService = new WebService("fenroza/obtenerOrActualizarUltimoEmpresaGrupoSeleccionado.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                // The group id is sent as a string, "0" when no group is selected, next to the
                // global EmpresaId and the session token.
                webService.AddParametroJson("EmpresaGrupoId", (GrupoDeEmpresaSeleccionada != null) ? GrupoDeEmpresaSeleccionada.Id.ToString() : "0");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await webService.SendPostJsonAsync();
            }
            catch (Exception ex) {
            }
        }

        /// <summary>
        /// Like the other command properties, each read builds a new DelegateCommand around the
        /// async method.
        /// </summary>
        public ICommand CommandSeleccionarOtraEmpresa
        {
            get
            {
                return new DelegateCommand(async () => {
                    await SeleccionarOtraEmpresaAsync();
                });
            }
        }

        async Task SeleccionarOtraEmpresaAsync()
        {
            await PopupNavigation.Instance.PushAsync(EmpresasPage.Current, true);
        }

        private String _TitleHome;

        public String TitleHome
        {
            get
            {
                return _TitleHome;
            }
            set
            {
                _TitleHome = value;
                RaisePropertyChanged("TitleHome");
            }
        }

        public ICommand CommandCompartirTiendaOnline
        {
            get
            {
                return new DelegateCommand(async () => {
                    await CompartirTiendaOnlineAsync();
                });
            }
        }

        /**
         * Compartir la tienda online actual por whatsapp, facebook messenger, facebook, correo, etc
         */
        async Task CompartirTiendaOnlineAsync()
        {
            // Nothing is shared when no shop is selected. Any exception from building the request
            // or from the platform share sheet is caught and ignored.
            try
            {
                if (WebService.Empresa != null)
                {
                    /**
                     * crear dynamic link de la tienda online actual.
                     */
                    DynamicLink dynamicLink = WebService.Empresa.TiendaOnlineDynamicLink;
                    // Every field of the share request comes from the shop's dynamic link.
                    var request = new ShareTextRequest
                    {
                        Uri = dynamicLink.Uri,
                        Title = dynamicLink.Title,
                        Subject = dynamicLink.Subject,
                        Text = dynamicLink.Text
                    };

                    await Share.RequestAsync(request);
                }
            }catch(Exception ex) { }
        }

        /// <summary>
        /// Computed from the current session on each read, with no backing field.
        /// ActualizarVistasRelacionadasConSesion notifies it by name after session changes.
        /// </summary>
        public String TitleMenuDelUsuario
        {
            get
            {
                if (!UserSesion.userSesion.IsInvitado)
                {
                    return "Bienvenido";
                }
                else
                {
                    return UserSesion.userSesion.Nombre;
                }
            }
        }

        /// <summary>
        /// Guests always get the bundled placeholder image. A registered user gets their profile
        /// source, or the placeholder when that source is null or empty. The setter writes straight
        /// into the session and then notifies.
        /// </summary>
        public String FotoDelUsuario
        {
            get
            {
                String sinFotoPerfilImage = "sinFotoPerfil.png";

                if (UserSesion.userSesion.IsInvitado)
                {
                    return sinFotoPerfilImage;
                }else
                {
                    if (!String.IsNullOrEmpty(UserSesion.userSesion.SourceFotoDePerfil))
                    {
                        return UserSesion.userSesion.SourceFotoDePerfil;
                    }
                    else
                    {
                        return sinFotoPerfilImage;
                    }
                }
            }
            set
            {
                UserSesion.userSesion.SourceFotoDePerfil = value;
                RaisePropertyChanged("FotoDelUsuario");
            }
        }


        /// <summary>
        /// Reads the guest flag on each read, so it changes only when the view is notified, as
        /// ActualizarVistasRelacionadasConSesion does.
        /// </summary>
        public bool IsVisibleEditarCliente
        {
            get
            {
                if (UserSesion.userSesion.IsInvitado)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public String FontAwesomeEditarDatosDelCliente
        {
            get
            {
                return "\uF044";
            }
        }

        public String FontAwesomeCerrarSesion
        {
            get
            {
                return "\uF08B";
            }
        }

        /// <summary>
        /// Always the opposite of IsVisibleEditarCliente, so exactly one of the edit button and the
        /// login and register buttons is visible.
        /// </summary>
        public bool IsVisibleButtonsIngresarAndRegistrarse
        {
            get
            {
                if (UserSesion.userSesion.IsInvitado)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads and writes the name held in the current session; this class keeps no copy of it.
        /// </summary>
        public String NombreDelCliente
        {
            get
            {
                return UserSesion.userSesion.Nombre;
            }
            set
            {
                UserSesion.userSesion.Nombre = value;
                RaisePropertyChanged("NombreDelCliente");
            }
        }

        /// <summary>
        /// False for a null or empty collection. After InicializarDatos it is true because of the 5
        /// blank hashtags.
        /// </summary>
        public bool IsVisibleHashtasDePortada
        {
            get
            {
                if (HashtagsDePortada == null || HashtagsDePortada.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        /// <summary>
        /// Skips products whose Codigo already appears in the list, so adding the same product
        /// twice keeps one entry.
        /// </summary>
        internal void AddProductoDestacado(ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            if (!ProductosDestacados.Any(p => p.Codigo == productoBuscadoViewModel.Codigo))
            {
                ProductosDestacados.Add(productoBuscadoViewModel);
            }
        }

        /// <summary>
        /// When no item matches, FirstOrDefault yields null, Remove finds nothing to remove, and
        /// the list stays unchanged.
        /// </summary>
        internal void DeleteProductoDestacado(ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            ProductosDestacados.Remove(ProductosDestacados.FirstOrDefault(p => p.Codigo == productoBuscadoViewModel.Codigo));
        }

        /// <summary>
        /// Updates every featured item with the given code, not just the first, so the favorite
        /// icon stays in step on each one.
        /// </summary>
        internal void ActualizarVistaDeIconoDeFavoritoEnProductosDestacados(string codigo, bool isProductoFavorito)
        {
            foreach (ProductoBuscadoViewModel productoDestacado in ProductosDestacados)
            {
                if (productoDestacado.Codigo == codigo)
                {
                    productoDestacado.IsProductoFavorito = isProductoFavorito;
                }
            }
        }

        /**
         * Desde la foto del usuario registrado, puede actualizar su foto.
         */
        public ICommand CommandActualizarFotoDePerfil
        {
            get
            {
                return new DelegateCommand(async () => {
                    await ActualizarFotoDePerfilAsync();
                });
            }
        }

        /**
         * Sólo se realiza si el cliente es registrado
         */
        async Task ActualizarFotoDePerfilAsync()
        {
            // Guests get no popup. A registered user gets a new ActualizarFotoDePerfilView each
            // time.
            if (!UserSesion.userSesion.IsInvitado)
            {
                var popupPage = new ActualizarFotoDePerfilView();
                await PopupNavigation.Instance.PushAsync(popupPage, true);
            }
        }

        /**
    * El cliente registrado puede editar sus datos.
    */
        public ICommand CommandEditarDatosDelCliente
        {
            get
            {
                return new DelegateCommand(async () => {
                    await EditarDatosDelClienteAsync();
                });
            }
        }

        /// <summary>
        /// For a registered user, the client's current data is fetched with the session token and
        /// the registration page is opened modally with the result.
        /// </summary>
        async Task EditarDatosDelClienteAsync()
        {
            if (!UserSesion.userSesion.IsInvitado)
            {
                var webService = new WebService("fenroza/consultarDatos.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await webService.SendPostJsonAsync();
                // Any status other than 200 shows the connection alert. A 200 whose body
                // deserializes to null does nothing.
                if (webService.GetStatus() == 200)
                {
                    Cliente cliente = JsonConvert.DeserializeObject<Cliente>(webService.GetHttpRespuesta().Content);
                    if (cliente != null)
                    {
                        RegistroDelClienteContent registroDelClienteContent = new RegistroDelClienteContent(cliente);
                        await Application.Current.MainPage.Navigation.PushModalAsync(registroDelClienteContent);
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }
        }


        public ICommand CommandCerrarSesion
        {
            get
            {
                return new DelegateCommand(async () => {
                    await CommandCerrarSesionAsync();
                });
            }
        }

        /// <summary>
        /// Shows a loading dialog while logging out on the server, closing the local session and
        /// refreshing the session views.
        /// </summary>
        async Task CommandCerrarSesionAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            try
            {
                // The server logout is sent first with the session token and the install id. Its
                // response is not checked, so the local session is closed even when the server
                // call fails without throwing.
                var webService = new Fenroza.Lib.WebServices.Base.WebService("fenroza/cerrarSesion.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("InstallId", WebService.AppInstallId);
                await webService.SendPostJsonAsync();

                /**
                 * Cerrar sesion del cliente
                 */
                await UserSesion.CerrarSesion();

                /**
                 * Actualizar las vistas relacionadas con la sesión del usuario
                 */
                await ActualizarVistasRelacionadasConSesion();
            }catch(Exception ex) { }

            // HideLoading sits outside the try block, so the loading dialog closes even when a
            // step above throws.
            UserDialogs.Instance.HideLoading();
        }


        public ICommand CommandIngresar
        {
            get
            {
                return new DelegateCommand(async () => {
                    await IngresarAsync();
                });
            }
        }

        /// <summary>
        /// Static, so its value is shared beyond this instance; Initialize resets it to false.
        /// </summary>
        public static Boolean NoMinimizar { get; set; }

        /**
         * Al presionar el botón ingresar
         */
        async Task IngresarAsync()
        {
            var popupPage = new IngresarContent("");
            await PopupNavigation.Instance.PushAsync(popupPage,true);
        }

        public ICommand CommandRegistrarse
        {
            get
            {
                return new DelegateCommand(async () => {
                    await RegistrarseAsync();
                });
            }
        }

        /**
         * Al presionar el botón registrarse
         */
        async Task RegistrarseAsync()
        {
            // Opens the registration page with no client argument, unlike
            // EditarDatosDelClienteAsync, which passes the fetched Cliente.
            RegistroDelClienteContent registroDelClienteContent = new RegistroDelClienteContent();
            await Application.Current.MainPage.Navigation.PushModalAsync(registroDelClienteContent);
            
        }

        public ICommand CommandBuscarProductosEnHome
        {
            get
            {
                return new DelegateCommand(async () => {
                    await BuscarProductosEnHomeAsync();
                });
            }
        }

        /// <summary>
        /// Runs a home search and switches the screen to one of three states: suggestions, found
        /// products, or a reset with a no-results toast. The loading flag brackets the whole call.
        /// </summary>
        public async Task BuscarProductosEnHomeAsync(String codigo_producto = "")
        {
            IsCargandoHome = true;

            // The current search text and the optional product code are passed as they are, so an
            // empty search text is still sent.
            BuscadorDeProductosEnHomeWebService buscadorDeProductosEnHomeWebService = new BuscadorDeProductosEnHomeWebService(this.TextoBuscadorDeProductosEnHome,codigo_producto);
            BuscadorDeProductosEnHome buscadorDeProductosEnHome = await buscadorDeProductosEnHomeWebService.ConsultarDatos();

            /**
            * Antes de mostrar los datos del buscador, eliminar anteriores productos buscados.
            */
            if (buscadorDeProductosEnHome != null)
            {
                /**
                    * Si la respuesta arroja un "quizas quisiste buscar", 
                    * entonces mostrar el "Quizas quisiste buscar" en pantalla.
                    */
                if (buscadorDeProductosEnHome.IsQuizasQuisisteBuscar)
                {
                    // Suggestion branch: found products are cleared and hidden, suggestions are
                    // rebuilt from the response, and an orange toast shows for 5000 ms, that is 5
                    // seconds.
                    IsVisibleButtonBackHome = true;
                    this.ProductosBuscadosEnHome.Clear();
                    this.IsVisibleProductosBuscadosEnHome = false;

                    this.BusquedasSugeridas.Clear();
                    foreach (BusquedaSugerida busquedaSugerida in buscadorDeProductosEnHome.BusquedasSugeridas)
                    {
                        this.BusquedasSugeridas.Add(new BusquedaSugeridaViewModel(busquedaSugerida));
                    }
                    this.IsVisibleQuizasQuisisteBuscar = true;
                    TiendaOnlineViewModel.Current.ToastOrange("No hemos econtrado ningún producto pero te auto-sugerimos una lista de productos.",5000);
                }
                else if (buscadorDeProductosEnHome.RespuestaBuscadorDeProductos.Productos != null && buscadorDeProductosEnHome.RespuestaBuscadorDeProductos.Productos.Count>0)
                {
                    /**
                    * Con estas sentencias, estoy reusando la vista. Solo con que los componentes que use sean los
                    * mismos independientemente si es el de home ó es el de cualquier otro lugar, 
                    * aplicar el componente personalizado y ya.
                    */
                    IsVisibleButtonBackHome = true;

                    // Product branch: suggestions are dropped and each found product is wrapped in
                    // a new ProductoBuscadoViewModel. A null or empty Productos list falls through
                    // to the no-result branch.
                    this.BusquedasSugeridas.Clear();
                    IsVisibleQuizasQuisisteBuscar = false;
                    this.ProductosBuscadosEnHome.Clear();
                    foreach (ProductoBuscado productoBuscado in buscadorDeProductosEnHome.RespuestaBuscadorDeProductos.Productos)
                    {
                        ProductoBuscadoViewModel productoBuscadoViewModel = new ProductoBuscadoViewModel(productoBuscado);
                        this.ProductosBuscadosEnHome.Add(productoBuscadoViewModel);
                    }
                    this.IsVisibleProductosBuscadosEnHome = true;

                }
                else
                {
                    // No products and no suggestions: BackHomeButtonAsync resets the whole search
                    // state, including the typed text, before the toast is shown.
                    await BackHomeButtonAsync();
                    TiendaOnlineViewModel.Current.ToastOrange("Disculpa, su busqueda no genero ningún resultado",3000);
                }
            }
            else
            {
                // A null response clears the results and hides both areas, but the back button and
                // the search text stay as they were.
                this.BusquedasSugeridas.Clear();
                this.ProductosBuscadosEnHome.Clear();
                this.IsVisibleQuizasQuisisteBuscar = false;
                this.IsVisibleProductosBuscadosEnHome = false;
                TiendaOnlineViewModel.Current.ToastOrange("Disculpa, su busqueda no genero ningún resultado",3000);
            }

            IsCargandoHome = false;
        }

        /// <summary>
        /// The duration is in milliseconds; the default of 3000 shows the toast for 3 seconds, with
        /// white text on red.
        /// </summary>
        internal void ToastRed(String mensaje, long valor = 3000)
        {
            ToastConfig toastConfig = new ToastConfig(mensaje);
            toastConfig.BackgroundColor = Xamarin.Forms.Color.Red;
            toastConfig.MessageTextColor = Xamarin.Forms.Color.White;
            toastConfig.Duration = TimeSpan.FromMilliseconds(valor);
            UserDialogs.Instance.Toast(toastConfig);
        }

        /// <summary>
        /// Same as ToastRed but with black text on orange. It is public, and the search code calls
        /// it through Current.
        /// </summary>
        public void ToastOrange(String mensaje, long valor = 3000)
        {
            ToastConfig toastConfig = new ToastConfig(mensaje);
            toastConfig.BackgroundColor = Xamarin.Forms.Color.Orange;
            toastConfig.MessageTextColor = Xamarin.Forms.Color.Black;
            toastConfig.Duration = TimeSpan.FromMilliseconds(valor);
            UserDialogs.Instance.Toast(toastConfig);
        }

        /// <summary>
        /// Same pattern with white text on green and the same default of 3000 ms.
        /// </summary>
        internal void ToastGreen(String mensaje, long valor = 3000)
        {
            ToastConfig toastConfig = new ToastConfig(mensaje);
            toastConfig.BackgroundColor = Xamarin.Forms.Color.Green;
            toastConfig.MessageTextColor = Xamarin.Forms.Color.White;
            toastConfig.Duration = TimeSpan.FromMilliseconds(valor);
            UserDialogs.Instance.Toast(toastConfig);
        }

        public ICommand CommandBackHomeButton
        {
            get
            {
                return new DelegateCommand(async () => {
                    await BackHomeButtonAsync();
                });
            }
        }

        /**
         * Al presionar el botón para regresar al home de nuevo
         */
        async Task BackHomeButtonAsync()
        {
            // Resets the search state fully. Setting the text to an empty string at the end then
            // runs the setter's own reset, which repeats these steps on collections that are
            // already empty.
            this.BusquedasSugeridas.Clear();
            this.IsVisibleQuizasQuisisteBuscar = false;
            this.ProductosBuscadosEnHome.Clear();
            this.IsVisibleProductosBuscadosEnHome = false;
            this.IsVisibleButtonBackHome = false;
            this.TextoBuscadorDeProductosEnHome = "";
        }
    }
}
