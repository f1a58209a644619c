/*
 * Manages the links of interest of one EmpresaRegistro. It exposes the registro's own list and
 * opens the link form with no link to create one. When the form calls AddEnlaceDeInteres, the link
 * is appended, the owning IViewModel reloads its view and the top page is popped from the owner's
 * navigation stack.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroEnlacesDeInteresViewModel : ViewModelBase
    {
        IViewModel IViewModel;
        private EmpresaRegistro EmpresaRegistro;


        public EmpresaRegistroEnlacesDeInteresViewModel(IViewModel IViewModel,                   
            EmpresaRegistro EmpresaRegistro)
        {
            this.IViewModel = IViewModel;
            // Navigation comes from the owner so the form opens on, and is popped from, the
            // owner's stack.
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

        public List<EnlaceDeInteres> EnlacesDeInteres
        {
            get
            {
                // Returns the registro's list itself; appended links appear only after the owner
                // reloads, since no change event is raised.
                return this.EmpresaRegistro.EnlacesDeInteres;
            }
        }


        public ICommand CommandAgregarNuevoEnlace
        {
            get
            {
                return new DelegateCommand(async () => await AgregarNuevoEnlaceAsync());
            }
        }


        public int EmpresaId
        {
            get
            {
                return this.EmpresaRegistro.EmpresaId;
            }
        }

        private async Task AgregarNuevoEnlaceAsync()
        {
            // A null link tells the form to create a new entry.
            await this.Navigation.PushAsync(new EmpresaRegistroFormEnlaceDeInteresPage(this,null));
        }


        /// <summary>
        /// The registro's EnlacesDeInteres list must be non-null, or Add throws and no reload
        /// happens.
        /// </summary>
        internal void AddEnlaceDeInteres(EnlaceDeInteres EnlaceDeInteres)
        {
            this.EmpresaRegistro.EnlacesDeInteres.Add(EnlaceDeInteres);
            this.ReloadEnlacesDeInteres();
        }


        /// <summary>
        /// async void: ReloadVista runs first, then PopAsync removes the top page without the
        /// caller waiting for it.
        /// </summary>
        internal async void ReloadEnlacesDeInteres()
        {
            this.IViewModel.ReloadVista();
            await this.Navigation.PopAsync();
        }
    }
}
