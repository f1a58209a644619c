/*
 * Shows one PayPal account of a company registration as a view, backed by its own per-account view
 * model.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroCuentaPayPalView : ContentView
	{
		public EmpresaRegistroCuentaPayPalView (EmpresaRegistroCuentasPayPalViewModel EmpresaRegistroCuentasPayPalViewModel, EmpresaCuentaPayPal EmpresaCuentaPayPal)
		{
			// The view model gets this view's Navigation, the owning list's view model and the
			// account being shown.
			BindingContext = new EmpresaRegistroCuentaPayPalViewModel(this.Navigation, EmpresaRegistroCuentasPayPalViewModel, EmpresaCuentaPayPal);
			InitializeComponent ();
		}
	}
}
