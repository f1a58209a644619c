/*
 * Backs the inter-company listing screen; its command pushes the Solicitar page and hands it this
 * view model.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Model;
using Fenroza.Properties;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels.InterEmpresas
{
    public class ListadoViewModel : ViewModelBase
    {

        Empresa Empresa;

        public ListadoViewModel(INavigation navigation,Empresa empresa)
        {
            Empresa = empresa;
            Navigation = navigation;
        }



        /// <summary>
        /// A new command is built on every read, and because canExecute is null it is always
        /// enabled. The async lambda returns to Execute at its first await, so exceptions raised
        /// after that point fall outside Execute's catch.
        /// </summary>
        public ICommand CommandSolicitarNuevoInterEmpresa => new DelegateCommand(
            execute: async () => {
                await SolicitarNuevoInterEmpresaAsync();
            },
            canExecute: null);



        private async Task SolicitarNuevoInterEmpresaAsync()
        {
            await Navigation.PushAsync(new Fenroza.Views.InterEmpresas.Solicitar(this));
        }

    }
}
