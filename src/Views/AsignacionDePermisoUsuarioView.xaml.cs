/*
 * Shows one user-with-permission entry through a view model built from it.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AsignacionDePermisoUsuarioView : ContentView {

		public AsignacionDePermisoUsuarioView(UsuarioConPermiso usuarioConPermiso) {
			// Assigned before InitializeComponent, so bindings in the XAML find this context once
			// created.
			this.BindingContext = new AsignacionDePermisoUsuarioViewModel(usuarioConPermiso, null);
			InitializeComponent ();
		}
	}
}
