/*
 * Manages the photo of one product. It starts from the path held by a shared
 * ProductoBuscadoViewModel, lets the user pick or capture a new image, and then either uploads it
 * or deletes the stored one through POST requests that carry the company id, the session token and
 * the product code. mediaFileImagen is the state shared between the picking methods and
 * GuardarFotoDelProductoAsync, so a save needs a pick or capture first. After a successful save or
 * delete, the path is written back to productoBuscadoViewModel so the calling screen sees the
 * change.
 */
using Plugin.Media.Abstractions;
using Fenroza.Lib.Clases;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionFotoDelProductoViewModel : ViewModelBase
    {
        //PROPIEDADES
        string _SourceFoto;
        /// <summary>
        /// Name of the toolbar icon file. It is set only through IconoToolbarItem, mostly from the
        /// SourceFoto setter and the photo methods, and it is empty while there is no photo.
        /// </summary>
        string _IconoToolbarItem;
        /// <summary>
        /// True while a picked or captured image is waiting to be saved. A failed save sets it back
        /// to true so the save can be tried again.
        /// </summary>
        bool _IsGuardarNuevaFoto;
        /// <summary>
        /// Set to true only after a save or delete succeeds on the server.
        /// </summary>
        bool _IsFotoGuardada;
        public string Title
        {
            get { return "Foto del producto"; }
        }
        public string IconAwesomeIsAplicado
        {
            // A fixed glyph code returned as text for a view to render; it never changes.
            get { return "\uF164"; }
        }
        public string IconoToolbarItem
        {
            get { return _IconoToolbarItem; }
            set
            {
                _IconoToolbarItem = value;
                RaisePropertyChanged("IconoToolbarItem");
            }
        }
        public bool IsGuardarNuevaFoto
        {
            get { return _IsGuardarNuevaFoto; }
            set 
            { 
                _IsGuardarNuevaFoto = value;
                RaisePropertyChanged("IsGuardarNuevaFoto");
            }
        }
        public bool IsFotoGuardada
        {
            get { return _IsFotoGuardada; }
            set
            {
                _IsFotoGuardada = value;
                RaisePropertyChanged("IsFotoGuardada");
            }
        }
        public string NombreDelProducto
        {
            // Read straight from the shared product view model, so no change notice is raised here
            // when that name changes.
            get { return productoBuscadoViewModel.Nombre; }
        }
        public string SourceFoto
        {
            get { return _SourceFoto; }
            set 
            { 
                // The icon follows the path. For example, "" or null gives an empty icon, and any
                // real path gives "delete.png". The icon is set before the SourceFoto notice is
                // raised.
                _SourceFoto = value;
                if (string.IsNullOrEmpty(_SourceFoto))
                {
                    IconoToolbarItem = "";
                }
                else
                {
                    IconoToolbarItem = "delete.png";
                }
                RaisePropertyChanged("SourceFoto");
            }
        }
        public ICommand EliminarFotoCommand 
        {
            get
            {
                // Each read builds a new DelegateCommand around the async method, and the bool
                // result is discarded.
                return new DelegateCommand(async () => await EliminarFotoAsync());
            }
        }
        public ICommand CargarFotoCommand
        {
            get
            {
                return new DelegateCommand(async () => await CargarFotoAsync());
            }
        }
        public ICommand CapturarFotoCommand
        {
            get
            {
                return new DelegateCommand(async () => await CapturarFotoAsync());
            }
        }
        public ICommand GuardarFotoDelProductoCommand
        {
            get
            {
                return new DelegateCommand(async () => await GuardarFotoDelProductoAsync());
            }
        }


        //PRIVADOS
        ProductoBuscadoViewModel productoBuscadoViewModel;
        /// <summary>
        /// Set by CargarFotoAsync or CapturarFotoAsync. Its stream is read by
        /// GuardarFotoDelProductoAsync.
        /// </summary>
        MediaFile mediaFileImagen;


        //CONSTRUCTOR
        public GestionFotoDelProductoViewModel(ProductoBuscadoViewModel productoBuscadoViewModel)
        { 
            this.productoBuscadoViewModel = productoBuscadoViewModel;
            // Going through the property also sets the first toolbar icon from the product's
            // current path.
            SourceFoto = productoBuscadoViewModel.SourceFoto;
            IsGuardarNuevaFoto = false;
            IsFotoGuardada = false;
            IsVisibleRealizarOperacion = false;
        }


        /// <summary>
        /// Does nothing unless the user confirms. It always returns true; the outcome shows only in
        /// the flags, the icon and the status view.
        /// </summary>
        async Task<bool> EliminarFotoAsync()
        {
            if (await Application.Current.MainPage.DisplayAlert("Confirmar eliminar foto ", "¿Realmente desea eliminar la foto del producto?", "Si", "No"))
            {
                // The icon is cleared while the request runs, and each failure path below restores
                // "delete.png".
                IconoToolbarItem = "";
                StatusOperacionViewLoading();
                IsVisibleRealizarOperacion = false;
                bool is_operacion_exitosa = false;
                try
                {
                    WebService webService = new WebService("console/eliminarFotoDelProducto.php");
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webService.AddParametroJson("Codigo", productoBuscadoViewModel.Codigo);

                    await webService.SendPostJsonAsync();
                    if (webService.StatusCodeIs200())
                    {
                        HttpResponse httpRespuesta = webService.GetHttpRespuesta();
                        // An HTTP 200 is not enough here: the body is parsed as
                        // ResultadoWebService, and only IsOperacionExitosa counts as success.
                        ResultadoWebService resultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(httpRespuesta.Content);
                        if (resultadoWebService.IsOperacionExitosa)
                        {
                            // Both the local path and the shared product path are cleared, so the
                            // calling screen also drops the photo.
                            SourceFoto = "";
                            productoBuscadoViewModel.SourceFoto = "";
                            IsGuardarNuevaFoto = false;
                            IsFotoGuardada = true;
                            is_operacion_exitosa = true;
                            StatusOperacionViewExitoso();
                        }
                        else
                        {
                            IconoToolbarItem = "delete.png";

                        }
                    }
                    else
                    {
                        IconoToolbarItem = "delete.png";
                    }
                }
                catch (Exception e)
                {
                    IconoToolbarItem = "delete.png";

                }
                // On any failure the status view is hidden, while a success leaves it in its
                // success state.
                if (!is_operacion_exitosa)
                {
                    StatusOperacionViewIsVisible = false;
                }
            }
            return true;
        }
        async Task<bool> CargarFotoAsync()
        {
            try
            {
                // A null result leaves every flag and the path as they were.
                mediaFileImagen = await ServicioFoto.Instancia.SeleccionarFotoAsync(600);
                if (mediaFileImagen != null)
                {
                    SourceFoto = mediaFileImagen.Path;
                    StatusOperacionViewIsVisible = false;
                    IsVisibleRealizarOperacion = true;
                    IsGuardarNuevaFoto = true;
                    IsFotoGuardada = false;
                }
            }
            catch (Exception e)
            {
                // Any exception during selection returns false, and none of the flags are changed.
                return false;
            }
            return true;
        }
        async Task<bool> CapturarFotoAsync()
        {
            try
            {
                // Unlike CargarFotoAsync, this sets only the path and the two save flags, and
                // leaves the status view alone.
                mediaFileImagen = await ServicioFoto.Instancia.CapturarFotoAsync(300);
                if (mediaFileImagen != null)
                {
                    SourceFoto = mediaFileImagen.Path;
                }
                SourceFoto = mediaFileImagen.Path;
                IsGuardarNuevaFoto = true;
                IsFotoGuardada = false;
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends the image bytes, made by WebService.GetBinario from the picked file's stream,
        /// under the key "Imagen". Success is judged by the HTTP 200 status alone. On success the
        /// path is copied to the shared product, and on a non-200 status or an exception the save
        /// option is shown again for a retry.
        /// </summary>
        async Task<bool> GuardarFotoDelProductoAsync()
        {
            StatusOperacionViewLoading();
            try
            {
                WebService webService = new WebService("console/guardarFotoDelProducto.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("Codigo", productoBuscadoViewModel.Codigo);

                webService.AddParametroJson("Imagen", WebService.GetBinario(mediaFileImagen.GetStream()));
                await webService.SendPostJsonAsync();
                if (webService.StatusCodeIs200())
                {
                    StatusOperacionViewExitoso();
                    IconoToolbarItem = "delete.png";
                    // Copies the local path, which is the picked file's path, into the shared
                    // product view model.
                    productoBuscadoViewModel.SourceFoto = SourceFoto;
                    IsFotoGuardada = true;
                }
                else
                {
                    IsGuardarNuevaFoto = true;
                    IsVisibleRealizarOperacion = true;
                }
            }
            catch (Exception e)
            {
                IsGuardarNuevaFoto = true;
                IsVisibleRealizarOperacion = true;
            }
            return true;
        }

    }
}
