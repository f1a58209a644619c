/*
 * Popup page whose constructor binds a DatosDelCompradorViewModel built from the given
 * DatosDelComprador and loads its data. The DatosDelComprador property reads current values back
 * from that view model, and setIDatosDelComprador forwards an IDatosDelComprador to it.
 */
using Rg.Plugins.Popup.Pages;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DatosDelCompradorPage : PopupPage {
		DatosDelCompradorViewModel vm;
		public DatosDelCompradorPage (DatosDelComprador datosDelComprador) {
			InitializeComponent ();
			// The view model is both the binding context and the field, so bindings and the
			// members below share one instance.
			BindingContext = vm = new DatosDelCompradorViewModel (datosDelComprador);
			vm.CargarDatos ();
		}

		public DatosDelComprador DatosDelComprador {
			get {
				return vm.getDatosDelComprador ();
			}
		}

		protected override void OnAppearing () {

		}

		internal void setIDatosDelComprador (IDatosDelComprador iDatosDelComprador) {
			vm.setIDatosDelComprador (iDatosDelComprador);
		}
	}
}
