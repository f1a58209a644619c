/*
 * Presents one company in a selection list and lets the user share its online store or make it the
 * current company. The display properties pass straight through to the Empresa given at
 * construction. Selecting writes the company into the static WebService fields, stores its id in
 * SecureStorage, reloads the online store data through TiendaOnlineViewModel.Current and then
 * closes the popup.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace Fenroza.ViewModels
{
    public class EmpresaViewModel : ViewModelBase
    {
        public EmpresaViewModel(INavigation navigation, Empresa empresa)
        {
            Navigation = navigation;
            this.empresa = empresa;
        }

        Empresa empresa;
        public string SourceBanner { get { return empresa.SourceBanner; } }
        public string SourceLogo { get { return empresa.SourceLogo; } }
        public string Nombre { get { return empresa.Nombre; } }
        public string TipoDeEmpresaNombre { get { return empresa.TipoDeEmpresaNombre; } }
        public string StatusNombre { get { return empresa.StatusNombre; } }
        public string StatusColorFondo { get { return empresa.StatusColorFondo; } }
        public string StatusColorTexto { get { return empresa.StatusColorTexto; } }
        public string IconAwesomeShare { get { return "\uf1e1"; } }

        public ICommand CommandSeleccionarEmpresa => new DelegateCommand(async () => await SeleccionarEmpresaAsync());
        public ICommand CommandCompartirTiendaOnline => new DelegateCommand(async () => await CompartirTiendaOnlineAsync());

        private async Task CompartirTiendaOnlineAsync()
        {
            try
            {
                // With no company nothing is shared; any exception from building or sending the
                // share request is caught and dropped without a message.
                if (empresa != null)
                {
                    Fenroza.Lib.DinamicLink.Base.DynamicLink DynamicLink = empresa.TiendaOnlineDynamicLink;

                    ShareTextRequest request = new ShareTextRequest
                    {
                        Uri = DynamicLink.Uri,
                        Title = DynamicLink.Title,
                        Subject = DynamicLink.Subject,
                        Text = DynamicLink.Text
                    };

                    await Share.RequestAsync(request);
                }
            }
            catch (Exception) { }
        }

        private async Task SeleccionarEmpresaAsync()
        {
            UserDialogs.Instance.ShowLoading("Cargando, por favor...!");

            // The static WebService fields are set before the reload below, and EmpresaGrupoId is
            // reset to 0 so only the company id stays current.
            WebService.Empresa = empresa;
            WebService.EmpresaId = empresa.EmpresaId;
            WebService.EmpresaGrupoId = 0;
            // SecureStorage holds strings, so the id is stored as text under the key
            // "UltimoEmpresaId".
            await SecureStorage.SetAsync("UltimoEmpresaId", WebService.Empresa.EmpresaId.ToString());

            await TiendaOnlineViewModel.Current.ConsultarAndVisualizarDatosDeTiendaOnlineSeleccionada();

            // The loading dialog is hidden only after the store data has been reloaded, and the
            // popup is popped last.
            UserDialogs.Instance.HideLoading();
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
