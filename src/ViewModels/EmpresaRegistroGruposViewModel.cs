/*
 * Backs the page listing the groups of one company registration, reading the name, EmpresaId and
 * Grupos straight from the EmpresaRegistro it was given. Adding pushes the group form page with
 * this view model and a null group. When a new group comes back, AddEmpresaGrupo appends it to the
 * registration's list and ReloadGrupos redraws the host page before popping the form.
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
    public class EmpresaRegistroGruposViewModel : ViewModelBase
    {
        private IViewModel IViewModel;
        private EmpresaRegistro EmpresaRegistro;

        public EmpresaRegistroGruposViewModel(IViewModel IViewModel, EmpresaRegistro EmpresaRegistro)
        {
            this.IViewModel = IViewModel;
            Navigation = IViewModel.GetNavigation();
            this.EmpresaRegistro = EmpresaRegistro;
        }

        public string NombreDeLaEmpresa
        {
            get => EmpresaRegistro.NombreComercial;
        }

        public List<EmpresaGrupo> Grupos
        {
            get => EmpresaRegistro.Grupos;
        }

        #region commandButtons
        public ICommand CommandAgregarNuevoGrupo => new DelegateCommand(async () => { await AgregarNuevoGrupoAsync(); });
        public int EmpresaId
        {
            get => EmpresaRegistro.EmpresaId;
        }

        async Task AgregarNuevoGrupoAsync()
        {
            // A null group is passed to the form page for a new entry.
            await Navigation.PushAsync(new Views.EmpresaRegistroFormGrupoPage(this, null));
        }

        internal void AddEmpresaGrupo(EmpresaGrupo empresaGrupo)
        {
            EmpresaRegistro.Grupos.Add(empresaGrupo);
            ReloadGrupos();
        }

        /// <summary>
        /// Declared async void, so callers return before the pop finishes; the view is redrawn
        /// first so the list is current when the form closes.
        /// </summary>
        internal async void ReloadGrupos()
        {
            IViewModel.ReloadVista();
            await Navigation.PopAsync();
        }
        #endregion
    }
}
