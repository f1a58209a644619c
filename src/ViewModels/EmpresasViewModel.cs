/*
 * Backs the company search popup. The user sets filter text and a company type, and
 * ActualizarListado posts them with the session token to "coleccion/empresas.php" and rebuilds
 * Empresas with one EmpresaViewModel per returned company. Company types are fetched on the first
 * refresh and reused after that, and the close command pops the popup.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresasViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled in place by ActualizarListado rather than replaced, so a bound list sees each
        /// Clear and Add.
        /// </summary>
        public ObservableCollection<EmpresaViewModel> Empresas { get; set; }
        private string _FiltroBuscador;
        public string FiltroBuscador
        {
            get { return _FiltroBuscador; }
            set
            {
                _FiltroBuscador = value;
                RaisePropertyChanged("FiltroBuscador");
            }
        }

        private List<TipoDeEmpresa> _TiposDeEmpresas;
        public List<TipoDeEmpresa> TiposDeEmpresas
        {
            get { return _TiposDeEmpresas; }
            set
            {
                _TiposDeEmpresas = value;
                RaisePropertyChanged("TiposDeEmpresas");
            }
        }

        private TipoDeEmpresa _TipoDeEmpresaSeleccionada;
        public TipoDeEmpresa TipoDeEmpresaSeleccionada
        {
            get { return _TipoDeEmpresaSeleccionada; }
            set
            {
                _TipoDeEmpresaSeleccionada = value;
                RaisePropertyChanged("TipoDeEmpresaSeleccionada");
            }
        }

        /// <summary>
        /// Sent to the service as the type filter: 0 when no type is chosen, otherwise the selected
        /// Id, e.g. 4 for a type whose Id is 4.
        /// </summary>
        public int TipoDeEmpresaId
        {
            get
            {
                if (TipoDeEmpresaSeleccionada != null)
                {
                    return TipoDeEmpresaSeleccionada.Id;
                }
                return 0;
            }
        }

        public EmpresasViewModel()
        {
            Empresas = new ObservableCollection<EmpresaViewModel>();
        }

        public async Task ActualizarListado()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            try
            {
                // Types are fetched only while the list is null; later refreshes keep the first
                // result.
                if (TiposDeEmpresas== null)
                {
                    TiposDeEmpresas = await new ColeccionWebService().GetListTiposDeEmpresasAsync(true);
                }
                // Cleared before the request, so a non-200 reply leaves an empty list and shows no
                // message.
                Empresas.Clear();

                WebService WebService = new WebService("coleccion/empresas.php");
                WebService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                WebService.AddParametroJson("FiltroBuscador", FiltroBuscador);
                WebService.AddParametroJson("TipoDeEmpresaId", TipoDeEmpresaId);
                await WebService.SendPostJsonAsync();
                if (WebService.StatusCodeIs200())
                {
                    List<Empresa> listEmpresaes = JsonConvert.DeserializeObject<List<Empresa>>(WebService.GetHttpRespuesta().Content);
                    foreach (Empresa empresa in listEmpresaes)
                    {
                        // Each row shares this view model's Navigation.
                        Empresas.Add(new EmpresaViewModel(Navigation, empresa));
                    }
                }
            } catch (Exception) {
                // An exception during the request or the loop clears any rows already added.
                Empresas.Clear();
            }

            // Reached on success and on a caught failure alike, since the catch above does not
            // rethrow.
            UserDialogs.Instance.HideLoading();
        }

        public ICommand CommandCerrarVentana => new DelegateCommand(async () => await CerrarVentanaAsync());
        private async Task CerrarVentanaAsync()
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
