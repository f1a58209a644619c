/*
 * Builds the app's main drawer screen: a grouped side menu on the left and a detail area on the
 * right that shows whichever page the user picks. The constructor creates the reusable content
 * pages first, then builds the menu from the current session, then shows the home page. CargarMenu
 * reads the shared UserSesion to decide which groups and buttons appear, and it runs again after
 * logout so the menu matches the new session. Menu selection either lets the item run its own
 * action or swaps Detail for a new NavigationPage around the chosen page. Other screens reach this
 * page through the static MasterDetail field to report results or start a product search.
 */
using Acr.UserDialogs;
using Fenroza.Lib.Clases;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashBoardMasterDetail : MasterDetailPage {
        HomeContent home;
        BuscadorDeProductosContent buscadorDeProductos;
        RegistroDelClienteContent registroDelCliente;
        List<GrupoDeMenu> grupoDeMenus;
        /// <summary>
        /// Kept as fields so the constructor can preselect the home item and BuscarProductos can
        /// mark the search item as selected.
        /// </summary>
        ItemMenuPage itemMenuPageInicio, itemMenuPageBuscador, itemMenuPageProductosFavoritos;
        EnviarMensajeContent enviarMensaje;

        /// <summary>
        /// Holds the most recently constructed instance, assigned as the constructor's last step,
        /// so other pages can reach the drawer without a reference being passed to them.
        /// </summary>
        public static DashBoardMasterDetail MasterDetail;
        public DashBoardMasterDetail() {
            InitializeComponent();
            MasterBehavior = MasterBehavior.SplitOnLandscape;
            InicializarUsuario();
            // These pages must exist before CargarMenu, because the menu items store these
            // instances in their Page property; created later, those items would hold null pages.
            home = new HomeContent();
            enviarMensaje = new EnviarMensajeContent();
            buscadorDeProductos = new BuscadorDeProductosContent();
            registroDelCliente = new RegistroDelClienteContent();
            CargarMenu();
            Detail = new NavigationPage(home);
            menuDashBoardMasterDetail.SelectedItem = itemMenuPageInicio;
            labelEditarDatosDelCliente.Text = "\uF044";
            // One recognizer is shared by the edit icon and the user name label, so tapping either
            // one opens the customer data editor.
            var targeta = new TapGestureRecognizer();
            targeta.Tapped += (s, e) => {
                OnEditarDatosDelClienteClicked();
            };
            labelEditarDatosDelCliente.GestureRecognizers.Add(targeta);
            nameUsuario.GestureRecognizers.Add(targeta);
            buttonIngresar.Clicked += ButtonIngresar_Clicked;
            buttonRegistrate.Clicked += ButtonRegistrate_Clicked;
            MasterDetail = this;
        }

        private async void InicializarUsuario() {
        }
        internal async void ClienteRegistrarse() {
            RegistroDelClienteContent registro = new RegistroDelClienteContent();
            // Giving the form a reference back to this page lets it reach the drawer's methods.
            registro.Master = this;
            await Navigation.PushModalAsync(registro);
        }

        internal async void ClienteOperacionExitosa(string mensaje) {
            await DisplayAlert("Exito", mensaje, "Aceptar");
        }
        internal async void ClienteCambioDePasswordExitoso(string mensaje) {
            await DisplayAlert("Exito", mensaje, "Aceptar");
        }
        internal async void ClientoEnvioDeMensajeExitoso(string mensaje) {
            await DisplayAlert("Exito", mensaje, "Aceptar");
        }
        private void ButtonRegistrate_Clicked(object sender, EventArgs e) {
            ClienteRegistrarse();
        }

        private async void ButtonIngresar_Clicked(object sender, EventArgs e) {
            IngresarContent ingresarContent = new IngresarContent("");
            await Navigation.PushModalAsync(ingresarContent);
        }
        /// <summary>
        /// Rebuilds the whole list on every call. Example: a guest with neither admin permission
        /// gets two groups, Consultas with 2 items and De interes with 3. A logged-in user with one
        /// permission gets four groups, and Consultas has 4 items.
        /// </summary>
        public async void CargarMenu() {
            grupoDeMenus = new List<GrupoDeMenu>();
            GrupoDeMenu grupoConsulta = new GrupoDeMenu("Consultas");
            itemMenuPageInicio = new ItemMenuPage { Title = "Inicio", IconAwesome = "\uF015", Page = home };
            grupoConsulta.Add(itemMenuPageInicio);
            itemMenuPageBuscador = new ItemMenuPage { Title = "Buscador de productos", IconAwesome = "\uF002", Page = buscadorDeProductos };
            grupoConsulta.Add(itemMenuPageBuscador);
            // Favorites and messaging are added only for non-guest sessions.
            if (!UserSesion.userSesion.IsInvitado) {

                itemMenuPageProductosFavoritos = new ItemMenuPage { Title = "Productos favoritos", IconAwesome = "\uF005", TargetType = typeof(ProductosFavoritos) };
                grupoConsulta.Add(itemMenuPageProductosFavoritos);
                grupoConsulta.Add(new ItemMenuPage { Title = "Envianos un mensaje", IconAwesome = "\uF075", Page = enviarMensaje });
            }
            grupoDeMenus.Add(grupoConsulta);
            GrupoDeMenu grupoDeInteres = new GrupoDeMenu("De interes");
            grupoDeInteres.Add(new ItemMenuLink { Title = "Farmacopedia", IconAwesome = "\uF0C1", Url = "http://www.farmacopedia.com.ve" });
            grupoDeInteres.Add(new ItemMenuLink { Title = "Matchmyrx", IconAwesome = "\uF0C1", Url = "https://matchmyrx.com/es/directorio" });
            grupoDeInteres.Add(new ItemMenuPage { Title = "Acerca de la App", IconAwesome = "\uF17B", Page = new AboutAppContent(), IsPushModal = true });
            grupoDeMenus.Add(grupoDeInteres);
            GrupoDeMenu grupoGestionAdministrativa = new GrupoDeMenu("Gestión administrativa");
            if (UserSesion.userSesion.IsPermiso(Permiso.Gestion_de_reclamos_y_sugerencias)) {
                grupoGestionAdministrativa.Add(new ItemMenuPage { Title = "Reclamos y sugerencias", IconAwesome = "\uF075", TargetType = typeof(GestionReclamosAndSugerenciasPage) });
            }
            if (UserSesion.userSesion.IsPermiso(Permiso.Gestion_de_busquedas_sin_resultados)) {
                grupoGestionAdministrativa.Add(new ItemMenuPage { Title = "Busquedas sin resultados", IconAwesome = "\uF069", TargetType = typeof(GestionBusquedasSinResultadosContent) });
            }
            // The admin group is left out entirely when no permission added an item, so no empty
            // header is shown.
            if(grupoGestionAdministrativa.Count>0)
                grupoDeMenus.Add(grupoGestionAdministrativa);
            if (!UserSesion.userSesion.IsInvitado) {
                GrupoDeMenu grupoOtrasOpciones = new GrupoDeMenu("Otras opciones");
                grupoOtrasOpciones.Add(new ItemMenuPage { Title = "Cambiar clave de acceso", IconAwesome = "\uF084", TargetType = typeof(CambiarPasswordContent) });
                grupoOtrasOpciones.Add(new ItemMenuPage { Title = "Cambiar dirección de correo", IconAwesome = "\uF003", TargetType = typeof(CambiarDireccionDeCorreoContent) });
                // This item has neither Page nor TargetType; the selection handler recognizes it
                // by its exact title.
                grupoOtrasOpciones.Add(new ItemMenuPage { Title = "Cerrar sesión", IconAwesome = "\uF08B" });
                grupoDeMenus.Add(grupoOtrasOpciones);
            }
            menuDashBoardMasterDetail.ItemsSource = grupoDeMenus;
            nameUsuario.Text = UserSesion.geNombreDeUsuario();
            // A logged-in user gets the edit icon, and the login area collapses to zero height;
            // guests get a 100-unit area with the login and register buttons.
            if (UserSesion.userSesion != null && !UserSesion.userSesion.IsInvitado) {
                labelEditarDatosDelCliente.IsVisible = true;
                buttonCliente.IsVisible = true;
                buttonCliente.HeightRequest = 0;
                buttonIngresar.IsVisible = false;
                buttonRegistrate.IsVisible = false;
            } else {
                labelEditarDatosDelCliente.IsVisible = false;
                buttonCliente.IsVisible = true;
                buttonCliente.HeightRequest = 100;
                buttonIngresar.IsVisible = true;
                buttonRegistrate.IsVisible = true;
            }
        }
        internal async void ClienteActulizacionDatosExitoso(string mensaje) {
            nameUsuario.Text = UserSesion.geNombreDeUsuario();
            await DisplayAlert("Exito", mensaje, "Aceptar");
        }
        public void MostrarNombreDelCliente() {
            nameUsuario.Text = UserSesion.geNombreDeUsuario();
        }
        async void OnEditarDatosDelClienteClicked() {
            if (!UserSesion.userSesion.IsInvitado) {
                // Asks the service for the stored customer data using the session token, then
                // opens the editor prefilled with it.
                var web = new WebService("fenroza/consultarDatos.php");
                web.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await web.SendPostJsonAsync();
                if (web.GetStatus() == 200) {
                    Cliente cliente = Newtonsoft.Json.JsonConvert.DeserializeObject<Cliente>(web.GetHttpRespuesta().Content);
                    // A 200 response whose body deserializes to null shows nothing at all.
                    if (cliente != null) {
                        RegistroDelClienteContent registroDelClienteContent = new RegistroDelClienteContent(cliente);
                        registroDelClienteContent.Master = this;
                        await Navigation.PushModalAsync(registroDelClienteContent);
                    }
                } else {
                    // This alert appears for any status other than 200, not only when the network
                    // is missing.
                    await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }
        }
        internal async void ClienteRegistroExitoso(string cooreo, string mensaje) {
            await DisplayAlert("Exito", mensaje, "Aceptar");
        }
        /// <summary>
        /// Builds a new search page with the query instead of reusing the buscadorDeProductos
        /// field. For example, BuscarProductos("abc") opens a fresh page created with "abc" and
        /// highlights the search menu item.
        /// </summary>
        public void BuscarProductos(string buscar = "") {
            menuDashBoardMasterDetail.SelectedItem = itemMenuPageBuscador;
            Detail = new NavigationPage(new BuscadorDeProductosContent(buscar));
        }
        private async void MenuDashBoradMasterDetail_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            try {
                // If the item's own EjecutarAccion returns true, nothing is navigated here and the
                // drawer just closes.
                if (!((AItemMenu)e.SelectedItem).EjecutarAccion()) {
                    var item = ((AItemMenu)e.SelectedItem);
                    var type = item.TargetType;
                    if (item.Title.Equals("Cerrar sesión")) {
                        // After logout the menu is rebuilt for the new session state, and an
                        // existing search page refreshes its products.
                        await UserSesion.CerrarSesion();
                        CargarMenu();
                        if(BuscadorDeProductosContent.Current !=null)
                            await BuscadorDeProductosContent.Current.VisualizarProductos();
                    } else if (item.Title.Equals("Inicio")) {
                        Detail = new NavigationPage((Page)item.Page);
                    } else if (item.Page != null) {
                        // Items with a Page reuse the same instance each time, while the next
                        // branch creates a new instance of TargetType on every selection.
                        Detail = new NavigationPage((Page)item.Page);
                    } else {
                        Detail = new NavigationPage((Page)Activator.CreateInstance(type));
                    }
                }
                // This line is inside the try, so if any earlier step throws, the exception is
                // swallowed and the drawer stays open.
                IsPresented = false;
            } catch (Exception) {
            }
        }
    }




}
