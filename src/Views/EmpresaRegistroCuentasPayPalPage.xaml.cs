/*
 * Shows a company registration's PayPal accounts as one child view per account, built from the
 * view model's CuentasPayPal list. The page passes itself to the view model as IViewModel, so the
 * view model can reach navigation and request a rebuild.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroCuentasPayPalPage : ContentPage, IViewModel
    {
		public EmpresaRegistroCuentasPayPalPage(EmpresaRegistro EmpresaRegistro)
		{
			//Main Vista
			BindingContext = new EmpresaRegistroCuentasPayPalViewModel(this, EmpresaRegistro);

            InitializeComponent();
            // Must follow InitializeComponent, because the cuentasPayPal container is created
            // there.
            ReloadVista();
        }

        public INavigation GetNavigation()
        {
            return Navigation;
        }

        public void ReloadVista()
        {
            var Model = BindingContext as EmpresaRegistroCuentasPayPalViewModel;
            // Clearing first makes each rebuild mirror the list without duplicating earlier
            // children.
            cuentasPayPal.Children.Clear();
            foreach (EmpresaCuentaPayPal CuentaPayPal in Model.CuentasPayPal)
            {
                cuentasPayPal.Children.Add(new EmpresaRegistroCuentaPayPalView(Model,CuentaPayPal));
            }
        }

    }

}
