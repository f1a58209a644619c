/*
 * Page hosting a bank-account form whose view model is built from the parent accounts view model
 * and an optional account, which defaults to null.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroFormCuentaBancariaPage : ContentPage
    {		

		public EmpresaRegistroFormCuentaBancariaPage (EmpresaRegistroCuentasBancariasViewModel EmpresaRegistroCuentasBancariasViewModel, EmpresaCuentaBancaria EmpresaCuentaBancaria = null)
		{
            // The binding context is set before the XAML is loaded, so bindings find their source
            // as soon as the elements are created.
            BindingContext = new EmpresaRegistroFormCuentaBancariaViewModel(EmpresaRegistroCuentasBancariasViewModel, EmpresaCuentaBancaria);         
			InitializeComponent ();
        }       

    }             
}
