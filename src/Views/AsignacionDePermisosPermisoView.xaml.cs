/*
 * Shows one user permission through a view model built from it, as binding context.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AsignacionDePermisosPermisoView : ContentView {

		public AsignacionDePermisosPermisoView(UsuarioPermiso usuarioPermiso) {
			// Context is assigned before the XAML tree is built and bound.
			this.BindingContext = new AsignacionDePermisosPermisoViewModel(usuarioPermiso);
			InitializeComponent ();
		}
	}
}
