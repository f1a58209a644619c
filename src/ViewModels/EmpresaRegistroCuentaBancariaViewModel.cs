/*
 * Presents one company bank account as a list row. Its read-only properties format fields of the
 * EmpresaCuentaBancaria, and its edit command opens the account form with the parent list view
 * model and this account. The properties read the account on every get and raise no change events,
 * so a row shows edits only when it is rebuilt. The account passed in must not be null, or every
 * getter throws.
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
    public class EmpresaRegistroCuentaBancariaViewModel : ViewModelBase
    {
        private EmpresaRegistroCuentasBancariasViewModel EmpresaRegistroCuentasBancariasViewModel;
        private EmpresaCuentaBancaria EmpresaCuentaBancaria;


        /// <summary>
        /// The parent list view model is kept only so it can be handed to the edit form, which
        /// reports changes back through it.
        /// </summary>
        public EmpresaRegistroCuentaBancariaViewModel(INavigation navigation, 
            EmpresaRegistroCuentasBancariasViewModel EmpresaRegistroCuentasBancariasViewModel, EmpresaCuentaBancaria EmpresaCuentaBancaria)
        {
            this.Navigation = navigation;
            this.EmpresaRegistroCuentasBancariasViewModel = EmpresaRegistroCuentasBancariasViewModel;
            this.EmpresaCuentaBancaria = EmpresaCuentaBancaria;
        }

        public string EntidadBancariaNombre
        {
            get
            {
                return this.EmpresaCuentaBancaria.EntidadBancariaNombre;
            }
        }

        public string PrefijoTipoPersonaConIdentificacion
        {
            get
            {
                // Joined with no separator, so prefix "A" and identification "123" give "A123".
                return this.EmpresaCuentaBancaria.TipoPersonaPrefijo + this.EmpresaCuentaBancaria.Identificacion;
            }
        }

        public string NumeroDeCuentaConMoneda
        {
            get
            {
                // Puts the currency name in parentheses after the number, so "123" and currency
                // "X" give "123 (X)".
                return this.EmpresaCuentaBancaria.NumeroDeCuenta + " (" + this.EmpresaCuentaBancaria.TipoDeMonedaNombre +")";
            }
        }

        public string NombreOrRazonSocial
        {
            get
            {
                return this.EmpresaCuentaBancaria.NombreOrRazonSocial;
            }
        }

        public string TextIsActivoAndPagoMovil
        {
            get
            {
                // The phone number is appended only for mobile-payment accounts. An active one
                // with phone "555" gives "Activo: Si Pago movil al 555", and an inactive plain
                // account gives "Activo: No".
                string text = "Activo: " + (this.EmpresaCuentaBancaria.IsActivo ? "Si" : "No");
                if(this.EmpresaCuentaBancaria.IsPagoMovil)
                {
                    text += " Pago movil al " + this.EmpresaCuentaBancaria.NumeroTelefonoPagoMovil;
                }
                return text;
            }
        }

        public ICommand CommandEditarCuentaBancaria
        {
            get
            {
                // A new DelegateCommand is created on every read of this property.
                return new DelegateCommand(async () => await EditarCuentaBancariaAsync());
            }
        }

        public async Task EditarCuentaBancariaAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroFormCuentaBancariaPage(this.EmpresaRegistroCuentasBancariasViewModel, this.EmpresaCuentaBancaria));
        }
    }
}
