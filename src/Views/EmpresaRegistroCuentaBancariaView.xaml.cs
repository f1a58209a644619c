/*
 * Shows one bank account of a company registration as a view, backed by its own per-account view
 * model.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroCuentaBancariaView : ContentView
	{
		public EmpresaRegistroCuentaBancariaView (EmpresaRegistroCuentasBancariasViewModel EmpresaRegistroCuentasBancariasViewModel, EmpresaCuentaBancaria EmpresaCuentaBancaria)
		{
			// The view model gets this view's Navigation, the owning list's view model and the
			// account being shown.
			BindingContext = new EmpresaRegistroCuentaBancariaViewModel (this.Navigation, EmpresaRegistroCuentasBancariasViewModel, EmpresaCuentaBancaria);
			InitializeComponent ();
		}
	}
}
