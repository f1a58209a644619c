/*
 * Backs the side-menu header. Company branding is read from the static WebService.Empresa, with
 * fallbacks while none is loaded, and the app version is shown alongside it. The header also holds
 * the list of company groups. ActualizarVista raises the branding notifications and then reloads
 * the groups. Assigning the group list restores the last-used group from the server. Assigning a
 * selected group writes the static WebService.EmpresaGrupoId, which later requests such as the
 * search suggestions send, and posts the choice back to the server. All network failures are
 * swallowed, and the previous state is kept.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Views;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace Fenroza.ViewModels
{
    public class AppShellFlyoutHeaderViewModel : ViewModelBase
    {
        private List<EmpresaGrupo> _GruposDeEmpresas;
        private EmpresaGrupo _GrupoDeEmpresaSeleccionada;
        private bool _IsMultiEmpresas;


        public AppShellFlyoutHeaderViewModel(INavigation navigation)
        {
            Navigation = navigation;
            _GruposDeEmpresas = new List<EmpresaGrupo>();
            _GrupoDeEmpresaSeleccionada = null;
            // This is a snapshot taken at construction; ActualizarVista does not refresh it.
            IsMultiEmpresas = WebService.IsMultiEmpresas;

        }

        /// <summary>
        /// Until a company is loaded, the image and name getters return an empty string and the
        /// menu colour falls back to "White".
        /// </summary>
        public string SourceIconoPais { get => WebService.Empresa == null ? "" : WebService.Empresa.SourceIconoPais; }
        public string SourceLogoEmpresa { get => WebService.Empresa == null ? "" : WebService.Empresa.SourceLogo; }
        public string SourceFotoMenu { get => WebService.Empresa == null ? "" : WebService.Empresa.SourceFotoMenu; }
        public string EmpresaNombre { get => WebService.Empresa == null ? "" : WebService.Empresa.Nombre; }
        public string ColorMenu { get => WebService.Empresa == null ? "White" : WebService.Empresa.ColorMenu; }
        public string VesionApp { get => "Ver." + AppInfo.VersionString; }

        

        
        public List<EmpresaGrupo> GruposDeEmpresas 
        {
            get { return _GruposDeEmpresas; }
            // Notifications are raised before the restore step runs. The restore is async void, so
            // the setter returns before the server reply arrives.
            set
            {
                _GruposDeEmpresas = value;
                this.RaisePropertyChanged("GruposDeEmpresas");
                this.RaisePropertyChanged("IsVariosGruposDeEmpresas");
                SeleccionarUltimoGrupoDeEmpresaUtilizado();
            } 
        }

        /// <summary>
        /// With more than one group, it asks the server for the last-used group id and selects the
        /// matching group. The selection setter then posts that same id back. With a null list, or
        /// with zero or one group, it only resets the group id to 0. If no group matches the
        /// returned id, the current selection is left as it was.
        /// </summary>
        private async void SeleccionarUltimoGrupoDeEmpresaUtilizado()
        {
            if (this.GruposDeEmpresas != null && this.GruposDeEmpresas.Count > 1)
            {
                try
                {
                    WebService webService = new WebService("fenroza/obtenerOrActualizarUltimoEmpresaGrupoSeleccionado.php");
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    await webService.SendPostJsonAsync();

                    if (webService.StatusCodeIs200())
                    {
                        // The body is read as a bare JSON integer. For example, a body of 7
                        // selects the group whose Id equals 7.
                        int empresaGrupoId = JsonConvert.DeserializeObject<int>(webService.GetHttpRespuesta().Content);
                        foreach (EmpresaGrupo empresaGrupo in this.GruposDeEmpresas)
                        {
                            if (empresaGrupo.Id.Equals(empresaGrupoId))
                            {
                                this.GrupoDeEmpresaSeleccionada = empresaGrupo;
                                break;
                            }
                        }
                    } 
                }
                catch (Exception) {}
            }
            else
            {
                WebService.EmpresaGrupoId = 0;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: for a list of zero or one group it resets
        /// WebService.EmpresaGrupoId to 0 and returns false. A list of three groups returns true
        /// and leaves the id alone.
        /// </summary>
        public bool IsVariosGruposDeEmpresas 
        {
            get 
            {
                if (this.GruposDeEmpresas.Count <= 1) WebService.EmpresaGrupoId = 0;
                return this.GruposDeEmpresas.Count <= 1 ? false : true; 
            } 
        }

        public bool IsMultiEmpresas
        {
            get { return _IsMultiEmpresas; }
            set { _IsMultiEmpresas = value; this.RaisePropertyChanged("IsMultiEmpresas"); } 
        }

        /// <summary>
        /// Every assignment of a group, including restoring the saved choice, posts the selection back
        /// to the server; null (the list being replaced) posts nothing.
        /// </summary>
        public EmpresaGrupo GrupoDeEmpresaSeleccionada
        {
            get { return _GrupoDeEmpresaSeleccionada; }
            set
            {
                _GrupoDeEmpresaSeleccionada = value;
                this.RaisePropertyChanged("GrupoDeEmpresaSeleccionada");

                // Null is group id 0, which means no group filter.
                if(_GrupoDeEmpresaSeleccionada == null)
                {
                    WebService.EmpresaGrupoId = 0;
                }
                else
                {
                    WebService.EmpresaGrupoId = _GrupoDeEmpresaSeleccionada.Id;
                }
                 
                if (_GrupoDeEmpresaSeleccionada != null) GuardarSeleccionDeGrupoDeEmpresa();
            }
        }

        /// <summary>
        /// This is fire-and-forget: the response is ignored and errors are swallowed. The group id
        /// is sent as a string, for example "7", or "0" when nothing is selected.
        /// </summary>
        private async void GuardarSeleccionDeGrupoDeEmpresa()
        {
            try
            {
                WebService webService = new WebService("fenroza/obtenerOrActualizarUltimoEmpresaGrupoSeleccionado.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                webService.AddParametroJson("EmpresaGrupoId", this.GrupoDeEmpresaSeleccionada != null ? this.GrupoDeEmpresaSeleccionada.Id.ToString() : "0");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await webService.SendPostJsonAsync();
            }
            catch (Exception) { }
        }
        
        

        /// <summary>
        /// The notifications fire before the reload completes, so the GruposDeEmpresas notification
        /// here still carries the old list. The reload's own setter notifies again when the reload
        /// finishes.
        /// </summary>
        public async Task ActualizarVista()
        {
            RaisePropertyChanged("ColorMenu");
            RaisePropertyChanged("SourceIconoPais");
            RaisePropertyChanged("EmpresaNombre");
            RaisePropertyChanged("SourceLogoEmpresa");
            RaisePropertyChanged("GruposDeEmpresas");
            RaisePropertyChanged("IsVariosGruposDeEmpresas");
            RaisePropertyChanged("SourceFotoMenu");
            await this.ActualizarGruposDeEmpresas();
            
        }

        /// <summary>
        /// If the fetch fails, the previous list and selection remain.
        /// </summary>
        public async Task ActualizarGruposDeEmpresas()
        {
            try
            {
                this.GruposDeEmpresas = await new ColeccionWebService().GetListEmpresaGruposAsync();
            }
            catch (Exception) { }
        }


        public ICommand CommandSeleccionarOtraEmpresa { get => new DelegateCommand(async () => { await SeleccionarOtraEmpresaAsync(); }); }

        private async Task SeleccionarOtraEmpresaAsync()
        {
            if (this.EmpresasPage == null)
            {
                UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            }
            await Navigation.PushModalAsync(this.EmpresasPage);
        }

        EmpresasPage EmpresasPage;

    }
}
