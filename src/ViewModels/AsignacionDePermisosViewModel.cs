/*
 * Backs the screen that grants permissions. It lists the users who already hold permissions, and
 * it starts an assignment for a typed email. For a new email it builds a user with every
 * permission from PermisosWebService unchecked and opens the same popup used for existing users.
 * It passes itself as the list callback, so a successful save calls ActualizarLista. That call
 * re-raises UsuariosConPermisos, which makes bound views read it again and so re-fetches the list.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Views;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class AsignacionDePermisosViewModel : ViewModelBase, IListaDeUsuariosConPermisos
    {
        private INavigation navigation;

        public AsignacionDePermisosViewModel(INavigation navigation)
        {
            Navigation = navigation;
        }


        private string _DireccionDeCorreo;
        public string DireccionDeCorreo { get { return _DireccionDeCorreo; }set { _DireccionDeCorreo= value;RaisePropertyChanged("DireccionDeCorreo"); } }

        public ICommand @CommandAsignarPermisos { get => new DelegateCommand(async () => { await AsignarPermisosAsync(); }); }

        private async System.Threading.Tasks.Task AsignarPermisosAsync()
        {
            // Only a null or empty address is rejected; the address format is not checked.
            if (string.IsNullOrEmpty(DireccionDeCorreo))
            {
                await Application.Current.MainPage.DisplayAlert("Disculpa", "Debes indicar una dirección de correo" , "Aceptar");
            }
            else
            {
                AsignacionDePermisoUsuarioViewModel asignacionDePermisoUsuarioViewModel = new AsignacionDePermisoUsuarioViewModel(new UsuarioConPermiso() { Email = DireccionDeCorreo,Permisos = GetPermisos()},this);
                await PopupNavigation.Instance.PushAsync(new Views.AsignacionDePermisosListadoPermisosView(asignacionDePermisoUsuarioViewModel), true);
            } 
        }

        /// <summary>
        /// Every permission starts unassigned, so the popup opens with all boxes unchecked.
        /// </summary>
        private List<UsuarioPermiso> GetPermisos()
        {
            List<UsuarioPermiso> usuarioPermisoList = new List<UsuarioPermiso>();
            foreach (Permiso permiso in new PermisosWebService().Listado())
            {
                usuarioPermisoList.Add(new UsuarioPermiso() { IsPermisoAsignado = false , PermisoId = permiso.Id , PermisoNombre = permiso.Nombre});
            }
            return usuarioPermisoList;
        }

        public void ActualizarLista()
        {
            RaisePropertyChanged("UsuariosConPermisos");
        }

        /// <summary>
        /// Each read of this getter makes a fresh, blocking web request. Every change notification
        /// therefore re-runs it. A non-200 reply or an exception yields an empty list.
        /// </summary>
        public List<UsuarioConPermiso> UsuariosConPermisos {
            get
            {
                List<UsuarioConPermiso> usuarios = new List<UsuarioConPermiso>();
                try
                {
                    WebService webservice = new WebService("console/usuariosConPermisosAsignados.php");
                    webservice.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webservice.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webservice.SendPostJson();
                    if (webservice.StatusCodeIs200())
                    {
                        usuarios = JsonConvert.DeserializeObject<List<UsuarioConPermiso>>(webservice.GetHttpRespuesta().Content);
                    }
                }
                catch (Exception) { }
                return usuarios; 
            }
        }
    }
}
