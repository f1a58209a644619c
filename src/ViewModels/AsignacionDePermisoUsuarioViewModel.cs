/*
 * Edits one user's permission set. It exposes the user's display fields, opens the permission-list
 * popup bound to this same instance, and saves the ids of the checked permissions to the console
 * endpoint. The optional list callback is refreshed after a successful save only when the user has
 * no name. That is the case for a user created by email alone in the assignment screen, which
 * fills in only Email and Permisos.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;
using Fenroza.ViewModels.Lib;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class AsignacionDePermisoUsuarioViewModel : ViewModelBase
    {
        private UsuarioConPermiso usuarioConPermiso;
        /// <summary>
        /// This may be null, and null skips the refresh after saving.
        /// </summary>
        private IListaDeUsuariosConPermisos ListaDeUsuariosConPermisos;


        public AsignacionDePermisoUsuarioViewModel(UsuarioConPermiso usuarioConPermiso , IListaDeUsuariosConPermisos listaDeUsuariosConPermisos=null)
        {
            this.usuarioConPermiso = usuarioConPermiso;
            this.ListaDeUsuariosConPermisos = listaDeUsuariosConPermisos;
        }


        /// <summary>
        /// When the name is null or empty, the email is shown instead.
        /// </summary>
        public string NombreDelUsuario { get { 
                if(string.IsNullOrEmpty(usuarioConPermiso.Nombre))
                {
                    return usuarioConPermiso.Email;
                }
                return usuarioConPermiso.Nombre;
            } }
        public string DireccionDeCorreo { get => usuarioConPermiso.Email; }
        public List<UsuarioPermiso> Permisos { get => usuarioConPermiso.Permisos; }
        public string Telefono { get => usuarioConPermiso.Telefono; }
        /// <summary>
        /// The phone row is hidden when the phone is null or empty.
        /// </summary>
        public bool IsVisibleTelefono { get { return string.IsNullOrEmpty(usuarioConPermiso.Telefono)?false:true; } }

        public ICommand CommandListarPermisos { get => new DelegateCommand(async () => { await ListarPermisosAsync(); }); }

        private async Task ListarPermisosAsync()
        {
            // The popup receives this instance, so its bindings read and change this instance's
            // Permisos list, which the save step later reads.
            await PopupNavigation.Instance.PushAsync(new Views.AsignacionDePermisosListadoPermisosView(this), true);
        }

        public ICommand CommandGuardarPermisos { get => new DelegateCommand(async () => { await GuardarPermisosAsync(); }); }

        private async Task GuardarPermisosAsync()
        {
            StatusOperacionViewLoading();
            // This flag controls the final status: only a successful save keeps the success view.
            // A refusal, a non-200 reply or an exception hides the status view.
            bool is_operacion_exitosa = false;
            try
            {
                WebService webservice = new WebService("console/guardarPermisosDelUsuario.php");
                webservice.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webservice.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webservice.AddParametroJson("Email", this.usuarioConPermiso.Email.ToString());
                // This posts a list of integers. For example, if the permissions with ids 2 and 5
                // are checked, it sends [2, 5].
                webservice.AddParametroJson("IdsPermisosAsignados", getIdsPermisosAsignados());
                await webservice.SendPostJsonAsync();
                if (webservice.StatusCodeIs200())
                {
                    // The body is a ResultadoWebService. Its IsOperacionExitosa picks the branch,
                    // and its Mensaje is shown in the alert either way.
                    ResultadoWebService resultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(webservice.GetHttpRespuesta().Content);
                    if (resultadoWebService.IsOperacionExitosa)
                    {
                        is_operacion_exitosa = true;
                        StatusOperacionViewExitoso();
                        await Application.Current.MainPage.DisplayAlert("Exito", resultadoWebService.Mensaje, "Aceptar");
                        // The refresh waits until the user dismisses the success alert.
                        if (string.IsNullOrEmpty(this.usuarioConPermiso.Nombre) && this.ListaDeUsuariosConPermisos != null) { this.ListaDeUsuariosConPermisos.ActualizarLista(); }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Disculpa", resultadoWebService.Mensaje, "Aceptar");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception) { await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudieron guardar los permisos, por favor intenta nuevamente.", "Aceptar"); }
            if (!is_operacion_exitosa)
            {
                StatusOperacionViewIsVisible = false;
            }
            // The action button is shown again after every outcome, so the user can save again.
            IsVisibleRealizarOperacion = true;
        }

        
        /// <summary>
        /// The ids keep the list's order. When nothing is checked, the result is an empty list,
        /// which is still posted and so saves no permissions.
        /// </summary>
        private List<int> getIdsPermisosAsignados()
        {
            List<int> permisoIds = new List<int>();
            foreach (UsuarioPermiso permiso in this.Permisos)
            {
                if (permiso.IsPermisoAsignado)
                {
                    permisoIds.Add(permiso.PermisoId);
                }
            }
            return permisoIds;
        }
    }
}
