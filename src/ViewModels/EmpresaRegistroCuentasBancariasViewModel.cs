/*
 * Manages the bank accounts of one EmpresaRegistro. It exposes the registro's own list and opens
 * the account form with no account to create one. When the form calls AddCuentaBancaria, the
 * account is appended, the owning IViewModel is told to reload its view and the top page is
 * popped. Navigation is taken from that owner, so pages are pushed and popped on the owner's
 * stack.
 */
using Acr.UserDialogs;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroCuentasBancariasViewModel : ViewModelBase
    {
        IViewModel IViewModel;
        private EmpresaRegistro EmpresaRegistro;


        public EmpresaRegistroCuentasBancariasViewModel(IViewModel IViewModel,                   
            EmpresaRegistro EmpresaRegistro)
        {
            this.IViewModel = IViewModel;
            // Taking the owner's navigation keeps the form page on the same stack that
            // ReloadCuentasBancarias later pops.
            this.Navigation = IViewModel.GetNavigation();
            this.EmpresaRegistro = EmpresaRegistro;
        }


        public string NombreDeLaEmpresa
        {
            get
            {
                return this.EmpresaRegistro.NombreComercial;
            }
        }

        /// <summary>
        /// Returns the registro's list itself. An Add changes what this property returns but raises
        /// no change event, which is why the owner's view is reloaded instead.
        /// </summary>
        public List<EmpresaCuentaBancaria> CuentasBancarias
        {
            get
            {
                return this.EmpresaRegistro.CuentasBancarias;
            }
        }

        /// <summary>
        /// Raises a change when set; nothing in this class reads it.
        /// </summary>
        private EmpresaCuentaBancaria _CuentaBancariaSeleccionada;
        public EmpresaCuentaBancaria CuentaBancariaSeleccionada
        {
            get
            {
                return this._CuentaBancariaSeleccionada;
            }
            set
            {
                this._CuentaBancariaSeleccionada = value;
                this.RaisePropertyChanged("CuentaBancariaSeleccionada");
            }
        }


        public ICommand CommandAgregarNuevaCuentaBancaria
        {
            get
            {
                return new DelegateCommand(async () => await AgregarNuevaCuentaBancariaAsync());
            }
        }


        public int EmpresaId
        {
            get
            {
                return this.EmpresaRegistro.EmpresaId;
            }
        }

        private async Task AgregarNuevaCuentaBancariaAsync()
        {
            // Passing null as the account tells the form to create a new one.
            await this.Navigation.PushAsync(new EmpresaRegistroFormCuentaBancariaPage(this,null));
        }


        /// <summary>
        /// The registro's CuentasBancarias list must be non-null, or Add throws before any reload
        /// happens.
        /// </summary>
        internal void AddCuentaBancaria(EmpresaCuentaBancaria cuentaBancaria)
        {
            this.EmpresaRegistro.CuentasBancarias.Add(cuentaBancaria);
            this.ReloadCuentasBancarias();
        }


        /// <summary>
        /// Declared async void, so callers continue before the pop finishes. The reload comes
        /// first, then PopAsync removes whatever page is on top of the stack, normally the form.
        /// </summary>
        internal async void ReloadCuentasBancarias()
        {
            this.IViewModel.ReloadVista();
            await this.Navigation.PopAsync();
        }
    }
}
