/*
 * Backs the page listing the social network entries of one company registration, reading the name,
 * EmpresaId and RedesSociales straight from the EmpresaRegistro it was given. Adding pushes the
 * form page with this view model and no entry, which the form treats as new. After a save, the
 * form calls AddRedSocial for new entries or ReloadRedesSociales for edited ones; both redraw the
 * host page and pop the form.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroRedesSocialesViewModel : ViewModelBase
    {
        private IViewModel IViewModel;
        private EmpresaRegistro EmpresaRegistro;

        public EmpresaRegistroRedesSocialesViewModel(IViewModel IViewModel, EmpresaRegistro EmpresaRegistro)
        {
            this.IViewModel = IViewModel;
            Navigation = IViewModel.GetNavigation();
            this.EmpresaRegistro = EmpresaRegistro;
        }

        public string NombreDeLaEmpresa
        {
            get => EmpresaRegistro.NombreComercial;
        }

        public List<RedSocial> RedesSociales
        {
            get => EmpresaRegistro.RedesSociales;
        }

        #region commandButtons
        public ICommand CommandAgregarNuevaRedSocial => new DelegateCommand(async () => { await AgregarNuevaRedSocialAsync(); });
        public int EmpresaId
        {
            get => EmpresaRegistro.EmpresaId;
        }

        async Task AgregarNuevaRedSocialAsync()
        {
            await Navigation.PushAsync(new Views.EmpresaRegistroFormRedSocialPage(this, null));
        }

        internal void AddRedSocial(RedSocial RedSocial)
        {
            // The entry is appended to the registration's own list, so the host page sees it after
            // the redraw.
            EmpresaRegistro.RedesSociales.Add(RedSocial);
            ReloadRedesSociales();
        }

        /// <summary>
        /// Declared async void, so callers return before the pop finishes; the view is redrawn
        /// first so the list is current when the form closes.
        /// </summary>
        internal async void ReloadRedesSociales()
        {
            IViewModel.ReloadVista();
            await Navigation.PopAsync();
        }
        #endregion
    }
}
