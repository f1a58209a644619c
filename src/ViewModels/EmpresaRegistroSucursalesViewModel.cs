/*
 * Holds one EmpresaGrupo and exposes its name, ids and branch list to the branches page. It
 * borrows navigation from the IViewModel it was created with. Adding a branch pushes the form page
 * without a Sucursal. AddSucursal appends to the group's list, then asks the IViewModel to reload
 * its view and pops the top page.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroSucursalesViewModel : ViewModelBase
    {
        IViewModel IViewModel { get; set; }
        EmpresaGrupo EmpresaGrupo { get; set; }

        public EmpresaRegistroSucursalesViewModel(IViewModel IViewModel, EmpresaGrupo empresaGrupo)
        {
            this.IViewModel = IViewModel;
            Navigation = IViewModel.GetNavigation();
            EmpresaGrupo = empresaGrupo;
        }

        public string NombreDelGrupo
        {
            get { return EmpresaGrupo.Nombre; }
        }

        /// <summary>
        /// Returns the model's own List, not a copy. Branches added through AddSucursal show up
        /// here, but a plain List raises no collection-change events.
        /// </summary>
        public List<Sucursal> Sucursales
        {
            get { return EmpresaGrupo.Sucursales; }
        }

        #region CommandAgregarNuevaSucursal
        public ICommand CommandAgregarNuevaSucursal { get { return new DelegateCommand(async () => { await AgregarNuevaSucursalAsync(); }); } }
        private async Task AgregarNuevaSucursalAsync()
        {
            // Null stands in for the Sucursal, whereas the row view model's edit command passes an
            // existing one.
            await Navigation.PushAsync(new EmpresaRegistroFormSucursalPage(this, null));
        }
        #endregion

        public int EmpresaId
        {
            get { return EmpresaGrupo.EmpresaId; }
        }

        public int EmpresaGrupoId
        {
            get { return EmpresaGrupo.Id; }
        }

        internal void AddSucursal(Sucursal sucursal)
        {
            // The append comes before the reload so the reloaded view already includes the new
            // branch.
            EmpresaGrupo.Sucursales.Add(sucursal);
            ReloadSucursales();
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it, and the pop may finish after
        /// AddSucursal has returned.
        /// </summary>
        internal async void ReloadSucursales()
        {
            IViewModel.ReloadVista();
            await Navigation.PopAsync();
        }
    }
}
