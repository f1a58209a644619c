/*
 * Wraps one EmpresaGrupo as a row of the group list, exposing its name for binding and two
 * navigation commands. Editing pushes the group form page with the parent list view model and this
 * same group instance, so changes land on the object the parent already holds. The other command
 * pushes the branch list page for the group.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroGrupoViewModel : ViewModelBase
    {
        private EmpresaRegistroGruposViewModel EmpresaRegistroGruposViewModel;
        private EmpresaGrupo EmpresaGrupo;

        public EmpresaRegistroGrupoViewModel(INavigation navigation, EmpresaRegistroGruposViewModel EmpresaRegistroGruposViewModel, EmpresaGrupo EmpresaGrupo)
        {
            // Navigation is passed in directly here, unlike the list view models, which take it
            // from their IViewModel.
            Navigation = navigation;
            this.EmpresaRegistroGruposViewModel = EmpresaRegistroGruposViewModel;
            this.EmpresaGrupo = EmpresaGrupo;
        }

        public string Nombre
        {
            get => EmpresaGrupo.Nombre;
            set
            {
                // Writes straight through to the shared EmpresaGrupo.
                EmpresaGrupo.Nombre = value; RaisePropertyChanged("Nombre");
            }
        }

        public ICommand CommandEditarGrupo => new DelegateCommand(async () => { await EditarGrupoAsync(); });
        public async Task EditarGrupoAsync()
        {
            await Navigation.PushAsync(new Views.EmpresaRegistroFormGrupoPage(
                    EmpresaRegistroGruposViewModel,
                    EmpresaGrupo
                )
            );
        }

        public ICommand CommandSucursales => new DelegateCommand(async () => { await SucursalesAsync(); });
        public async Task SucursalesAsync()
        {
            await Navigation.PushAsync(new Views.EmpresaRegistroSucursalesPage(EmpresaGrupo));
        }
    }
}
