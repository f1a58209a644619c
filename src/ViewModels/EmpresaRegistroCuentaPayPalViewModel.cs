/*
 * Presents one company PayPal account as a list row. Read-only properties format the account's
 * email, currency and active flag, and the edit command opens the PayPal form with the parent list
 * view model and this account. Values are read on each get without change events, and the account
 * must not be null.
 */
using Acr.UserDialogs;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroCuentaPayPalViewModel : ViewModelBase
    {
        private EmpresaRegistroCuentasPayPalViewModel EmpresaRegistroCuentasPayPalViewModel;
        private EmpresaCuentaPayPal EmpresaCuentaPayPal;


        public EmpresaRegistroCuentaPayPalViewModel(INavigation navigation, 
            EmpresaRegistroCuentasPayPalViewModel EmpresaRegistroCuentasPayPalViewModel, EmpresaCuentaPayPal EmpresaCuentaPayPal)
        {
            this.Navigation = navigation;
            this.EmpresaRegistroCuentasPayPalViewModel = EmpresaRegistroCuentasPayPalViewModel;
            this.EmpresaCuentaPayPal = EmpresaCuentaPayPal;
        }

        public string Email
        {
            get
            {
                return this.EmpresaCuentaPayPal.Email;
            }
        }

        public string TextAceptaPagosEnMoneda
        {
            get
            {
                // With currency name "X" this reads "Acepta pagos en moneda: X".
                return 
                    "Acepta pagos en moneda: " + this.EmpresaCuentaPayPal.TipoDeMonedaNombre;
            }
        }
        
        public string TextIsActivo
        {
            get
            {
                // Gives "Activa: Si" or "Activa: No" from the IsActivo flag.
                return "Activa: " + (this.EmpresaCuentaPayPal.IsActivo ? "Si" : "No");
            }
        }

        public ICommand CommandEditarCuentaPayPal
        {
            get
            {
                // A new command is built on every read; running it pushes the form onto the
                // Navigation passed to the constructor.
                return new DelegateCommand(async () => await EditarCuentaPayPalAsync());
            }
        }

        public async Task EditarCuentaPayPalAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroFormCuentaPayPalPage(this.EmpresaRegistroCuentasPayPalViewModel, this.EmpresaCuentaPayPal));
        }
    }
}
