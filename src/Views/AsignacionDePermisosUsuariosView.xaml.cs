/*
 * Lists users holding a permission as one child view per entry in the usuariosAsignados container.
 * When a bound list arrives, the callback copies it into the CLR property and rebuilds the
 * children.
 */
using System.Collections.Generic;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AsignacionDePermisosUsuariosView : ContentView {
		public AsignacionDePermisosUsuariosView () {
			UsuariosConPermisos = new List<UsuarioConPermiso>();
			InitializeComponent ();
		}

        /// <summary>
        /// Uses propertyChanging, so the rebuild runs before the bindable store commits the new
        /// value; default is null.
        /// </summary>
        public static readonly BindableProperty UsuariosConPermisosProperty = BindableProperty.Create("UsuariosConPermisos", typeof(List<UsuarioConPermiso>), typeof(AsignacionDePermisosUsuariosView), null, BindingMode.TwoWay, propertyChanging: new BindableProperty.BindingPropertyChangingDelegate(UsuariosConPermisosPropertyChanged));

        private List<UsuarioConPermiso> _UsuariosConPermisos;

        /// <summary>
        /// Backed only by the private field; assigning it directly neither updates the bindable
        /// property nor rebuilds children.
        /// </summary>
        public List<UsuarioConPermiso> UsuariosConPermisos
        {
            get { return _UsuariosConPermisos; }
            set
            {
                _UsuariosConPermisos = value;
            }
        }

        static void UsuariosConPermisosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            AsignacionDePermisosUsuariosView _search = (AsignacionDePermisosUsuariosView)bindable;
            _search.UsuariosConPermisos = ((List<UsuarioConPermiso>)newValue);

            _search.RecargarListaDeUsuariosConPermiso();
        }

        public void RecargarListaDeUsuariosConPermiso()
        {
            // Clearing first keeps repeated reloads from stacking duplicates; a null list leaves
            // the container empty.
            usuariosAsignados.Children.Clear();

            if (UsuariosConPermisos != null)
            {
                foreach (UsuarioConPermiso usuarioConPermiso in UsuariosConPermisos)
                {
                    usuariosAsignados.Children.Add(new AsignacionDePermisoUsuarioView(usuarioConPermiso));
                }
            }
        }
	}
}
