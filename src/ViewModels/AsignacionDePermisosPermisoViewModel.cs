/*
 * Wraps one UsuarioPermiso for a checkbox row. Setting IsPermisoSeleccionado writes straight
 * through to the wrapped object's IsPermisoAsignado, so any caller holding that same object sees
 * the change without copying it back.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;

namespace Fenroza.ViewModels
{
    public class AsignacionDePermisosPermisoViewModel : ViewModelBase
    {
        private UsuarioPermiso usuarioPermiso;
        
        public AsignacionDePermisosPermisoViewModel( UsuarioPermiso usuarioPermiso)
        {
            this.usuarioPermiso = usuarioPermiso;
        }

        public bool IsPermisoSeleccionado { get => usuarioPermiso.IsPermisoAsignado;
                                            set 
                                            {
                                                usuarioPermiso.IsPermisoAsignado = value;
                                                RaisePropertyChanged("IsPermisoSeleccionado");
                                            } 
        }
        public string NombreDelPermiso { get => usuarioPermiso.PermisoNombre;  }
        

         
    }
}
