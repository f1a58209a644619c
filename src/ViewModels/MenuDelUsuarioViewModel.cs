/*
 * Drives the user's side menu. Header properties read the shared UserSesion.userSesion on every
 * access, and LoadItemsDelMenu rebuilds ItemsMenu depending on whether the user is a guest, has
 * administrative access, and whether WebService.IsMultiEmpresas is set. Commands open login,
 * sign-up, profile editing and photo views, and closing the session posts the token and install id
 * before calling UserSesion.CerrarSesion. The constructor creates the list empty; LoadItemsDelMenu
 * must be called to fill it, and it clears and refills that same instance before raising the
 * notifications the view needs.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class MenuDelUsuarioViewModel : ViewModelBase
    {
        public MenuDelUsuarioViewModel(INavigation navigation) 
        {
            this.Navigation = navigation;
            
            //Creamos la lista de los items para que se refleje en la interface.
            this.ItemsMenu = new List<MenuDelUsuarioItemViewModel>();
        }     

        /// <summary>
        /// Changed in place by LoadItemsDelMenu and the AddItem helpers; because it is a plain
        /// List, the view refreshes only when ItemsMenu is raised.
        /// </summary>
        private List<MenuDelUsuarioItemViewModel> _ItemsMenu;
        public List<MenuDelUsuarioItemViewModel> ItemsMenu
        {
            get
            {
                return _ItemsMenu;
            }
            set
            {
                _ItemsMenu = value;
                RaisePropertyChanged("ItemsMenu");
            }
        }

        /// <summary>
        /// Guests, and signed-in users with no stored photo, both get the fallback image file; only
        /// a signed-in user with a non-empty SourceFotoDePerfil sees their own photo.
        /// </summary>
        public string FotoDelUsuario
        {
            get
            {
                //Por defecto si no existe la foto del perfil.
                string NO_EXISTE_FOTO_PERFIL = "sinFotoPerfil.png";
                
                if (UserSesion.userSesion.IsInvitado)
                {
                    return NO_EXISTE_FOTO_PERFIL;
                }
                else
                {
                    if (string.IsNullOrEmpty(UserSesion.userSesion.SourceFotoDePerfil))
                    {
                        return NO_EXISTE_FOTO_PERFIL;
                    }
                    else
                    {
                        return UserSesion.userSesion.SourceFotoDePerfil;
                    }
                }
            }
            set
            {
                // Writes into the shared session object, so every other reader of
                // UserSesion.userSesion sees the new photo.
                UserSesion.userSesion.SourceFotoDePerfil = value;
                RaisePropertyChanged("FotoDelUsuario");
            }
        }

        /// <summary>
        /// The login and sign-up buttons show only for guests; IsVisibleEditarCliente is its exact
        /// inverse.
        /// </summary>
        public bool IsVisibleButtonsIngresarAndRegistrarse
        {
            get
            {
                if (!UserSesion.userSesion.IsInvitado)
                {
                    return false;
                }

                return true;
            }
        }

        public string FontAwesomeEditarDatosDelCliente
        {
            get
            {
                return "\uf044";
            }
        }

        public bool IsVisibleEditarCliente
        {
            get
            {
                if (!UserSesion.userSesion.IsInvitado)
                {
                    return true;
                }

                return false;
            }
        }

        public string NombreDelCliente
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
        /// Signed-in users see the fixed greeting, while guests see the session's Nombre.
        /// </summary>
        public string Titulo
        {
            get
            {
                if (!UserSesion.userSesion.IsInvitado)
                {
                    return "Bienvenido";
                }

                return UserSesion.userSesion.Nombre;
            }
        }
        
        public string FontAwesomeCerrarSesion
        {
            get
            {
                return "\uf08b";
            }
        }

        public ICommand CommandIngresar
        {
            get
            {
                return new DelegateCommand(async () => { await this.IngresarAsync(); }, null);
            }
        }

        private async Task IngresarAsync()
        {
            // Opens IngresarContent as an animated popup, passing an empty string.
            await PopupNavigation.Instance.PushAsync(new IngresarContent(""), true);
        }

        public ICommand CommandRegistrarse
        {
            get
            {
                return new DelegateCommand(async () => { await this.RegistrarseAsync(); }, null);
            }
        }

        private async Task RegistrarseAsync()
        {
            //Creamos la página de registro.
            RegistroDelClienteContent registrar = new RegistroDelClienteContent();
                        
            //Mostramos la página de registro
            await Navigation.PushModalAsync(registrar);
        }

        public ICommand CommandCerrarSesion
        {
            get
            {
                return new DelegateCommand(async () => { await this.CommandCerrarSesionAsync(); }, null);
            }
        }

        /// <summary>
        /// A non-200 status, a false IsOperacionExitosa or an exception leaves the session open and
        /// shows no message. HideLoading sits after the try, so the dialog is hidden on every path.
        /// </summary>
        private async Task CommandCerrarSesionAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            try
            {
                WebService webService = new WebService("fenroza/cerrarSesion.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("InstallId", WebService.AppInstallId);

                await webService.SendPostJsonAsync();

                //Verificamos si obtuvimos respueta correcta del servicio.
                if (webService.StatusCodeIs200())
                {
                    // The response is read as a UserSesion only to check IsOperacionExitosa; the
                    // object is not kept.
                    var respuesta = JsonConvert.DeserializeObject<UserSesion>(webService.GetHttpRespuesta().Content);
                    
                    if (respuesta.IsOperacionExitosa)
                    {
                        await UserSesion.CerrarSesion();
                    }
                }
            }
            catch (Exception)
            {
            }

            UserDialogs.Instance.HideLoading();
        }

        public ICommand CommandEditarDatosDelCliente
        {
            get
            {
                return new DelegateCommand(async () => { await this.EditarDatosDelClienteAsync(); }, null);
            }
        }

        /// <summary>
        /// Does nothing for guests. For a signed-in user, the current client data is fetched with
        /// the session token and handed to RegistroDelClienteContent, which opens modally. A 200
        /// response that deserializes to null opens nothing, and any other status shows a
        /// connection alert.
        /// </summary>
        private async Task EditarDatosDelClienteAsync()
        {
            if (!UserSesion.userSesion.IsInvitado)
            {
                var webService = new WebService("fenroza/consultarDatos.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                await webService.SendPostJsonAsync();

                if(webService.GetStatus() == 200)
                {
                    var cliente = JsonConvert.DeserializeObject<Cliente>(webService.GetHttpRespuesta().Content);

                    if (cliente != null)
                    {
                        //Creamos la página de registro.
                        RegistroDelClienteContent registrar = new RegistroDelClienteContent(cliente);

                        //Mostramos la página de registro
                        await Navigation.PushModalAsync(registrar);
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }
        }

        public ICommand CommandActualizarFotoDePerfil
        {
            get
            {
                return new DelegateCommand(async () => { await this.ActualizarFotoDePerfilAsync(); }, null);
            }
        }

        private async Task ActualizarFotoDePerfilAsync()
        {
            // Only signed-in users can open the photo popup.
            if (!UserSesion.userSesion.IsInvitado)
            {
                await PopupNavigation.Instance.PushAsync(new ActualizarFotoDePerfilView(), true);
            }
        }

        /// <summary>
        /// CARGAR LA LISTA DE LOS ITEMS PARA QUE SE REFLECTE EN LA VISTA.
        /// </summary>
        public async Task LoadItemsDelMenu()
        {
            // The call order below is the row order: the social network row first when any exist,
            // then the signed-in rows, links, the administrative and account rows, and the company
            // registration row last. An exception ends the rebuild where it happened, and the
            // notifications at the end are then not raised.
            try
            {
                //Primero limpiamos los items que ya contiene la lista para refrescar.
                _ItemsMenu.Clear();


                //Item SIGUENOS EN
                await AddItemSiguenosEn();


                //SOLO PARA USUARIOS QUE NO SON INVITADOS.
                if (!UserSesion.userSesion.IsInvitado)
                {
                    //Item Productos favoritos
                    AddItemProductosFavoritos();

                    //Item PEDIDOS REALIZADOS
                    AddItemPedidosRealizados();

                    //Item ENVIANOS UN MENSAJE
                    AddItemEnvianosUnMensaje();
                }

                //Item ENLACES DE INTERES
                AddItemEnlacesDeInters();


                //SOLO PARA USUARIOS QUE NO SON INVITADOS.
                if (!UserSesion.userSesion.IsInvitado)
                {
                    // The administrative row also requires the session to report
                    // IsGestionesAdministrativas.
                    if (UserSesion.userSesion.IsGestionesAdministrativas())
                    {
                        //Item GESTIONES ADMINISTRATIVAS
                        AddItemGestionesAdministrativas();
                    }

                    //Item Cambiar clave de acceso
                    AddItemCambiarClaveDeAcceso();

                    //Item Cambiar direccion de correo
                    AddItemCambiarDireccionDeCorreo();
                }


                //Solo cuando venden muchas tiendas.
                if (!UserSesion.userSesion.IsInvitado && WebService.IsMultiEmpresas)
                {
                    //Item Registra aqui tu empresa o negocio
                    AddItemRegistraAquiTuEmpresaOrNegocio();
                }



                // Raised after all rows are added because the list was changed in place; the
                // header properties are raised too, since the session may have changed since the
                // last load.
                RaisePropertyChanged("ItemsMenu");
                RaisePropertyChanged("IsVisibleEditarCliente");
                RaisePropertyChanged("NombreDelCliente");
                RaisePropertyChanged("FotoDelUsuario");
                RaisePropertyChanged("IsVisibleButtonsIngresarAndRegistrarse");
                RaisePropertyChanged("Title");
                
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Each AddItem helper appends one row. Rows given a TargetType get a new page per tap,
        /// while rows given a Page reuse the instance built at menu load.
        /// </summary>
        private void AddItemPedidosRealizados()
        {
            //Item PEDIDOS
            ItemMenu itemMenu = new ItemMenu
            {
                IconAwesome = "\uf07a",
                IconAwesomeColor = "Green",
                Nombre = "Mis pedidos",
                TargetType = typeof(PedidosEnviadosPage)
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        /// <summary>
        /// EmpresaRegistroPage is built on every menu rebuild, whether or not the row is ever
        /// tapped.
        /// </summary>
        private void AddItemRegistraAquiTuEmpresaOrNegocio()
        {
            //Item REGISTRA AQUI TU EMPRESA O NEGOCIO
            ItemMenu itemMenu = new ItemMenu
            {
                IconAwesome = "\uf25d",
                IconAwesomeColor = "Red",
                Nombre = "Registra aquí tu empresa o negocio",
                Page = new EmpresaRegistroPage()
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        private void AddItemCambiarDireccionDeCorreo()
        {
            ItemMenu itemMenu = new ItemMenu()
            {         
                IconAwesome = "\uf003",
                IconAwesomeColor = "Pink",
                Nombre = "Cambiar direccíon de correo",
                TargetType = typeof(CambiarDireccionDeCorreoContent)
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        private void AddItemCambiarClaveDeAcceso()
        {
            //Item Cambiar clave de acceso
            ItemMenu itemMenu = new ItemMenu()
            {                
                IconAwesome = "\uf084",
                IconAwesomeColor = "Violet",
                Nombre = "Cambiar clave de acceso",
                TargetType = typeof(CambiarPasswordContent)
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        private void AddItemGestionesAdministrativas()
        {
            //Item GESTIONES ADMINISTRATIVAS
            ItemMenu itemMenu = new ItemMenu
            {                
                IconAwesome = "\uf0e7",
                IconAwesomeColor = "Brown",
                Nombre = "Gestiones administrativas",
                TargetType = typeof(GestionesAdministrativasPage),
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        private void AddItemEnlacesDeInters()
        {
            //Item ENLACES DE INTERES
            ItemMenu itemMenu = new ItemMenu
            {                
                IconAwesome = "\uf0c1",
                IconAwesomeColor = "Blue",
                Nombre = "Enlaces de Interes",
                TargetType = typeof(EnlacesDeInteresPage)
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        private void AddItemEnvianosUnMensaje()
        {
            //Item ENVIANOS UN MENSAJE
            ItemMenu itemMenu = new ItemMenu
            {                
                IconAwesome = "\uf075",
                IconAwesomeColor = "Purple",
                Nombre = "Envianos un mensaje",
                Page = new EnviarMensajeContent()
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        /// <summary>
        /// Fetches the social networks through RedesSocialesViewModel and adds the row only when
        /// the list is non-empty. The row's page gets the fetched list, and its extra icons are the
        /// networks' SourceIcono values, which also size the row's icon column.
        /// </summary>
        private async Task AddItemSiguenosEn()
        {
            RedesSocialesViewModel viewModel = new RedesSocialesViewModel(Navigation);
            var redesSociales = await viewModel.GetListRedesSocialesAsync();

            //Item SIGUENOS EN
            if (redesSociales.Count > 0)
            {
                ItemMenu itemMenu = new ItemMenu
                {                    
                    IconAwesome = "\uf0a4",
                    IconAwesomeColor = "Green",
                    Nombre = "Siguenos en",
                    Page = new RedesSocialesPage(redesSociales),
                    SourceIconosVisuales = await ListaRedesSocialesAsync(redesSociales)
                };

                //Agregamos el item.
                _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
            }
        }

        private void AddItemProductosFavoritos()
        {
            //Item Productos favoritos
            ItemMenu itemMenu = new ItemMenu
            {                
                IconAwesome = "\uf005",
                IconAwesomeColor = "Orange",
                Nombre = "Productos Favoritos",
                TargetType = typeof(ProductosFavoritos)
            };

            //Agregamos el item.
            _ItemsMenu.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

        /// <summary>
        /// Copies each network's SourceIcono in list order; it awaits nothing, so it finishes
        /// synchronously.
        /// </summary>
        private async Task<List<string>> ListaRedesSocialesAsync(List<RedSocial> redesSociales)
        {
            List<string> sourceIconosVisuales = new List<string>();

            foreach (RedSocial o in redesSociales)
            {
                sourceIconosVisuales.Add(o.SourceIcono);
            }

            return sourceIconosVisuales;
        }
    }
}
