/*
 * Lists a company registration's bank accounts: the view model gets this page as IViewModel, and
 * ReloadVista rebuilds the cuentasBancarias container with one view per account.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroCuentasBancariasPage : ContentPage,IViewModel
	{
		public EmpresaRegistroCuentasBancariasPage (EmpresaRegistro EmpresaRegistro)
		{
			BindingContext = new EmpresaRegistroCuentasBancariasViewModel(this, EmpresaRegistro);
			InitializeComponent ();

			// This runs after InitializeComponent because cuentasBancarias is created from the
			// XAML.
			ReloadVista();
		}

		/// <summary>
		/// Gives the view model this page's navigation through IViewModel.
		/// </summary>
		public INavigation GetNavigation()
		{
			return Navigation;
		}

		public void ReloadVista()
		{
			var vm = BindingContext as EmpresaRegistroCuentasBancariasViewModel;
			// Clearing first stops repeated reloads from duplicating rows.
			cuentasBancarias.Children.Clear();

			foreach (EmpresaCuentaBancaria EmpresaCuentaBancaria in vm.CuentasBancarias)
			{
                cuentasBancarias.Children.Add(new EmpresaRegistroCuentaBancariaView(vm,EmpresaCuentaBancaria));
            }
		}
	}
}
