/*
 * Manages the PayPal accounts of one EmpresaRegistro, following the same flow as the bank account
 * list. It exposes the registro's own list and opens the form with a null account to add one.
 * AddCuentaPayPal appends the account, asks the owning IViewModel to reload and pops the top page
 * from the owner's navigation stack.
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
    public class EmpresaRegistroCuentasPayPalViewModel : ViewModelBase
    {
        IViewModel IViewModel;
        private EmpresaRegistro EmpresaRegistro;


        public EmpresaRegistroCuentasPayPalViewModel(IViewModel IViewModel,                   
            EmpresaRegistro EmpresaRegistro)
        {
            this.IViewModel = IViewModel;
            // Navigation comes from the owner, so the pushed form and the later pop share one
            // stack.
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
        /// This is the registro's list object itself; additions show up only after the owner
        /// reloads, because no change event is raised.
        /// </summary>
        public List<EmpresaCuentaPayPal> CuentasPayPal
        {
            get
            {
                return this.EmpresaRegistro.CuentasPayPal;
            }
        }


        public ICommand CommandAgregarNuevaCuentaPayPal
        {
            get
            {
                return new DelegateCommand(async () => await AgregarNuevaCuentaPayPalAsync());
            }
        }


        public int EmpresaId
        {
            get
            {
                return this.EmpresaRegistro.EmpresaId;
            }
        }

        private async Task AgregarNuevaCuentaPayPalAsync()
        {
            // A null account makes the form create a new one rather than edit.
            await this.Navigation.PushAsync(new EmpresaRegistroFormCuentaPayPalPage(this,null));
        }


        /// <summary>
        /// The registro's CuentasPayPal list must be non-null, or Add throws and no reload follows.
        /// </summary>
        internal void AddCuentaPayPal(EmpresaCuentaPayPal CuentaPayPal)
        {
            this.EmpresaRegistro.CuentasPayPal.Add(CuentaPayPal);
            this.ReloadCuentasPayPal();
        }


        /// <summary>
        /// async void: the reload runs at once, and the pop of the top page finishes after the
        /// caller has moved on.
        /// </summary>
        internal async void ReloadCuentasPayPal()
        {
            this.IViewModel.ReloadVista();
            await this.Navigation.PopAsync();
        }
    }
}
