/*
 * Lets the user pick one cover hashtag for a product and edit its hashtag names as free text, then
 * saves both to the web service. It reads and writes through the ProductoBuscadoViewModel given at
 * construction. Code, name and cover hashtag id come from that model, and after a successful save
 * the selected id, name and parsed name list are copied back to it. The hashtags the user can pick
 * come from TiendaOnlineViewModel.Current. Changing the selection or the text hides the status
 * view and shows the save action again, and the IHastagDelProducto view is told to refresh after a
 * save.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Clases;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HashtagDelProductoViewModel : ViewModelBase
    {
        /// <summary>
        /// The owning view, which supplies Navigation and receives ActualizarVista after a
        /// successful save.
        /// </summary>
        private IHastagDelProducto HastagDelProducto;
        /// <summary>
        /// Shared with the caller, so writes made through this model change the caller's values at
        /// once.
        /// </summary>
        private ProductoBuscadoViewModel productoBuscadoViewModel;

        /// <summary>
        /// Order matters here: Hashtags must be filled before SeleccionarHashtagDeportada searches
        /// it. Going through the HashtagDePortadaSeleccionado setter also hides the status view and
        /// shows the save action. The text is copied into the field directly, so no change
        /// notification or visibility change fires for it.
        /// </summary>
        public HashtagDelProductoViewModel(IHastagDelProducto hastagDelProducto,ProductoBuscadoViewModel productoBuscadoViewModel)
        {
            this.HastagDelProducto = hastagDelProducto;
            this.Navigation =  hastagDelProducto.Navigation;
            this.productoBuscadoViewModel = productoBuscadoViewModel;

            this.Hashtags = TiendaOnlineViewModel.Current.GetHashtags();

            this._HashtagDePortadaSeleccionado = null;
            this.IsVisibleGuardarHashtag = true;
            // An id of 0 means no cover hashtag, so the selection stays null.
            if (productoBuscadoViewModel.HashtagDePortadaId != 0)
            {
                this.SeleccionarHashtagDeportada();
            }
            
            this._NombresDeHashtagTexto = productoBuscadoViewModel.NombresDeHashtagTexto;
        }
        /// <summary>
        /// Linear search for the first hashtag whose Id equals the product's cover id; if none
        /// matches, the selection keeps its current null value.
        /// </summary>
        private void SeleccionarHashtagDeportada()
        {
            foreach (var item in this.Hashtags)
            {
                if (item.Id.Equals(productoBuscadoViewModel.HashtagDePortadaId))
                {
                    this.HashtagDePortadaSeleccionado = item;
                    break;
                }
            }
        }

        #region Componentes
        public string Codigo
        {
            get
            {
                return productoBuscadoViewModel.Codigo;
            }
        }
        public string Nombre
        {
            get
            {
                return productoBuscadoViewModel.Nombre;
            }
        }

        private List<Hashtag> _Hashtags;
        public List<Hashtag> Hashtags
        {
            get
            {
                return _Hashtags;
            }
            set
            {
                _Hashtags = value;
                RaisePropertyChanged("Hashtags");
            }
        }

        private bool _IsVisibleGuardarHashtag;
        public bool IsVisibleGuardarHashtag
        {
            get
            {
                return _IsVisibleGuardarHashtag;
            }
            set
            {
                _IsVisibleGuardarHashtag = value;
                RaisePropertyChanged("IsVisibleGuardarHashtag");
            }
        }
        /// <summary>
        /// Reads and writes the shared product model directly, so setting it changes the caller's
        /// value immediately.
        /// </summary>
        public int HashtagDePortadaId
        {
            get
            {
                return productoBuscadoViewModel.HashtagDePortadaId;
            }
            set
            {
                productoBuscadoViewModel.HashtagDePortadaId = value;
                RaisePropertyChanged("HashtagDePortadaId");
            }
        }
        private Hashtag _HashtagDePortadaSeleccionado;
        public Hashtag HashtagDePortadaSeleccionado
        {
            get
            {
                return _HashtagDePortadaSeleccionado;
            }
            // Any change, including clearing to null, re-raises
            // IsVisibleQuitarSeleccionDeHashtagDePortada, hides the status view and re-enables the
            // operation so the new state can be saved.
            set
            {
                this._HashtagDePortadaSeleccionado = value;

                RaisePropertyChanged("HashtagDePortadaSeleccionado");
                RaisePropertyChanged("IsVisibleQuitarSeleccionDeHashtagDePortada");
                this.StatusOperacionViewIsVisible = false;
                IsVisibleRealizarOperacion = true;


            }
        }

        /// <summary>
        /// True only while a hashtag is selected; the selection setter raises its change so the
        /// remove-selection control follows.
        /// </summary>
        public bool IsVisibleQuitarSeleccionDeHashtagDePortada
        {
            get
            {
                if (this.HashtagDePortadaSeleccionado == null)
                {
                    return false;
                }
                return true;
            }
        }


        private string _NombresDeHashtagTexto;
        public string NombresDeHashtagTexto
        {
            get
            {
                return _NombresDeHashtagTexto;
            }
            set
            {
                _NombresDeHashtagTexto = value;
                RaisePropertyChanged("NombresDeHashtagTexto");
                this.StatusOperacionViewIsVisible = false;
                IsVisibleRealizarOperacion = true;

            }
        }

        
        /// <summary>
        /// Id sent to the service and copied back after saving; 0 when nothing is selected.
        /// </summary>
        public int HashtagIdSeleccionado
        {
            get
            {
                if (this.HashtagDePortadaSeleccionado == null)
                {
                    return 0;
                }
                return HashtagDePortadaSeleccionado.Id;
            }
        }
        /// <summary>
        /// Empty string when nothing is selected, so the product model never receives null from
        /// here.
        /// </summary>
        public string HashtagNombreSeleccionado
        {
            get
            {
                if (this.HashtagDePortadaSeleccionado == null)
                {
                    return "";
                }
                return HashtagDePortadaSeleccionado.Nombre;
            }
        }

        /// <summary>
        /// Builds a new list on each read by splitting the text on '#', dropping empty pieces and
        /// trimming the rest. For example, "#rojo #azul##verde" splits into "", "rojo ", "azul",
        /// "", "verde" and yields rojo, azul, verde. Text with no '#' gives one trimmed item.
        /// </summary>
        public List<string> ListadoDeHashtags
        {
            get
            {
                var listado = new List<string>();
                if (!String.IsNullOrEmpty(this.NombresDeHashtagTexto))
                {
                    foreach (var nombreHashtag in this.NombresDeHashtagTexto.Split('#'))
                    {
                        if (!String.IsNullOrEmpty(nombreHashtag))
                        {
                            listado.Add(nombreHashtag.Trim());
                        }
                    }
                }
                return listado;
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Each read returns a new DelegateCommand that runs GuardarHashtagAsync.
        /// </summary>
        public ICommand CommandGuardarHashtag
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await GuardarHashtagAsync();
                });
            }
        }

        /// <summary>
        /// Hides the operation and shows the loading status before any network work, so the save
        /// action is not offered while the request runs. The request carries the raw hashtag text;
        /// the parsed list is only built locally after success.
        /// </summary>
        private async Task GuardarHashtagAsync()
        {
            IsVisibleRealizarOperacion = false;
            StatusOperacionViewLoading();
            try
            {
                // When offline, nothing is sent; the status view is hidden and an alert explains
                // the connection problem.
                if (await WebService.IsSinConexionAsync() == false)
                {
                    var webService = new WebService("console/guardarHashtagDelProducto.php");
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("HashtagId", this.HashtagIdSeleccionado.ToString());
                    webService.AddParametroJson("Codigo", this.productoBuscadoViewModel.Codigo.ToString());
                    webService.AddParametroJson("NombresDeHashtag", this.NombresDeHashtagTexto);

                    await webService.SendPostJsonAsync();
                    // A response that is not 200 hides the loading status, shows an alert and
                    // lets the user save again.
                    if (webService.StatusCodeIs200() == true)
                    {
                        var resultado = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        // Only a successful result updates the shared product model, and the list
                        // stored there is parsed from the text as it stands at this moment.
                        if (resultado.IsOperacionExitosa)
                        {
                            StatusOperacionViewExitoso();
                            this.productoBuscadoViewModel.HashtagDePortadaId = this.HashtagIdSeleccionado;
                            this.productoBuscadoViewModel.HashtagDePortadaNombre = this.HashtagNombreSeleccionado;
                            this.productoBuscadoViewModel.NombresDeHashtag = this.ListadoDeHashtags;
                            // Lets the owning view redraw with the values just copied into the
                            // product model.
                            this.HastagDelProducto.ActualizarVista();
                        }
                        else
                        {

                            // A rejected save hides the status view and shows the service's own
                            // message as the alert text.
                            this.StatusOperacionViewIsVisible = false;
                           

                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");


                        }
                    }
                    else
                    {
                        this.StatusOperacionViewIsVisible = false;
                        IsVisibleRealizarOperacion = true;

                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                else
                {
                    StatusOperacionViewIsVisible = false;

                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");

                }
            }
            catch (Exception exception)
            {
                // Any exception, including a failed deserialization of the response, ends here
                // with the status view hidden and a generic alert.
                this.StatusOperacionViewIsVisible = false;
         

                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

        }

        public ICommand CommandQuitarSeleccionDelHashtagDePortada
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await QuitarSeleccionDelHashtagDePortadaAsync();
                });
            }
        }

        /// <summary>
        /// Clearing goes through the setter, which hides the remove control and re-enables saving;
        /// the cleared state reaches the service only when the user saves.
        /// </summary>
        private async Task QuitarSeleccionDelHashtagDePortadaAsync()
        {
            this.HashtagDePortadaSeleccionado = null;
        }
        #endregion
    }
}
