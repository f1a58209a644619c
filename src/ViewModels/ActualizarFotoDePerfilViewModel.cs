/*
 * Lets the user pick a new profile photo and upload it. The constructor shows the photo path
 * stored in the session. Picking a photo keeps the chosen media file, previews its path and
 * reveals the save action. Saving posts that file's bytes with the session token. On HTTP 200 it
 * copies the path into the shared store view model, so other screens show the new photo. Saving
 * depends on a photo having been picked first, because it reads the same stored media file.
 */
using Plugin.Media.Abstractions;
using Fenroza.Lib.Clases;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Fenroza.ViewModels
{
    public class ActualizarFotoDePerfilViewModel : ViewModelBase
    {
        private string _FotoDelUsuario;
        /// <summary>
        /// Holds the picked photo from the pick step until the save step; both the preview path and
        /// the uploaded bytes come from it.
        /// </summary>
        private MediaFile mediaFileImagen;


        public ActualizarFotoDePerfilViewModel()
        {
            _FotoDelUsuario = UserSesion.userSesion.SourceFotoDePerfil;
            // The save action stays hidden until a photo has been picked.
            IsVisibleRealizarOperacion = false;
        }
        

        public string FotoDelUsuario
        {
            get { return _FotoDelUsuario; }
            set { _FotoDelUsuario = value; RaisePropertyChanged("FotoDelUsuario"); } }

        public ICommand CommandCargarFotoDePerfil { get => new DelegateCommand(async () => { await CargarFotoDePerfilAsync(); }); }

        private async Task CargarFotoDePerfilAsync()
        {
            try
            {
                mediaFileImagen = await ServicioFoto.Instancia.SeleccionarFotoAsync(300);
                // A null result leaves the preview, the stored file and the visibility flags
                // unchanged.
                if (this.mediaFileImagen != null)
                {
                    FotoDelUsuario = mediaFileImagen.Path;
                    StatusOperacionViewIsVisible = false;
                    IsVisibleRealizarOperacion = true;
                    IsVisibleRealizarOperacion = true;
                }
            }
            catch (Exception)
            {
            }
             
        }

        public ICommand CommandGuardarFotoDePerfil { get => new DelegateCommand(async () => { await GuardarFotoDePerfilAsync(); }); }

        private async Task GuardarFotoDePerfilAsync()
        {
            // The loading status is set before the request, so every outcome below starts from the
            // loading state.
            StatusOperacionViewLoading();

            try
            {
                WebService webService = new WebService("fenroza/actualizarFotoDePerfil.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("FotoDePerfil", WebService.GetBinario(mediaFileImagen.GetStream()));
                await webService.SendPostJsonAsync();


                // On a non-200 reply or an exception, the save action is shown again so the user
                // can retry; the preview keeps the new path.
                if (webService.StatusCodeIs200())
                {
                    TiendaOnlineViewModel.Current.FotoDelUsuario = mediaFileImagen.Path;
                    StatusOperacionViewExitoso();
                }
                else
                {
                    IsVisibleRealizarOperacion = true;
                }
            }
            catch (Exception)
            {
                IsVisibleRealizarOperacion = true;
            }
        }

    }
}
