/*
 * Backs the home screen with an observable collection of cover photos, a display height for them
 * and a command that shares the store's link. ActualizarFotosDePortada empties the collection,
 * then asks the fotosAleatorias service for random photos of the current company. It adds one
 * HomeFotoDePortadaViewModel for each photo returned. The share command passes the fields of
 * WebService.Empresa.TiendaOnlineDynamicLink to the platform share sheet. Errors in both paths are
 * swallowed without telling the user.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HomeViewModel : ViewModelBase
    {
        private ObservableCollection<HomeFotoDePortadaViewModel> _FotosDePortada;
        private double _AlturaFotosDePortada;

        public ObservableCollection<HomeFotoDePortadaViewModel> FotosDePortada
        {
            get
            {
                return _FotosDePortada;
            }
            set
            {
                _FotosDePortada = value;
                RaisePropertyChanged("FotosDePortada");
            }
        }

        public Command CommandCompartirTiendaOnline { get; set; }

        public string IconAwesomeAddCart { get { return "\uf064"; } }

        /// <summary>
        /// Half of the screen height in device-independent units, from MainDisplayInfo height divided
        /// by density. For example, a 1920-pixel display at density 3 gives 320.
        /// </summary>
        public double AlturaFotosDePortada { get { return DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density / 2; } }

        public HomeViewModel()
        {
            this.FotosDePortada = new ObservableCollection<HomeFotoDePortadaViewModel>();

            // The async lambda becomes an async void action, so the try block inside the task
            // method is what keeps share errors from escaping.
            this.CommandCompartirTiendaOnline = new Command(async () => { await this.ExecuteCommandCompartirTiendaOnlineAsync(); });

        }


        private async Task ExecuteCommandCompartirTiendaOnlineAsync()
        {
            try
            {
                // With no company loaded the command does nothing; any failure while sharing is
                // caught and ignored.
                if (WebService.Empresa != null)
                {
                    var dynamicLink = WebService.Empresa.TiendaOnlineDynamicLink;
                    await Share.RequestAsync(new ShareTextRequest { Uri = dynamicLink.Uri, Title = dynamicLink.Title, Subject = dynamicLink.Subject, Text = dynamicLink.Text });
                }
            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// Refills the existing collection in place instead of replacing it, so bindings to
        /// FotosDePortada keep the same instance.
        /// </summary>
        public async Task ActualizarFotosDePortada()
        {
            try
            {
                // Clearing first makes old photos disappear even if the request later fails; each
                // Add then notifies the view through the ObservableCollection.
                FotosDePortada.Clear();

                // An EmpresaId of 0 skips the request entirely, leaving the collection empty.
                if (Fenroza.Lib.WebServices.Base.WebService.EmpresaId != 0)
                {
                    var webService = new WebService("fenroza/fotosAleatorias.php");
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                    await webService.SendPostJsonAsync();
                    if (webService.StatusCodeIs200() == true)
                    {
                        var resultado = JsonConvert.DeserializeObject<ResultadoFotosDePortada>(webService.GetHttpRespuesta().Content);
                        resultado.EstablecerSourceInFotos();
                        foreach (var item in resultado.Fotos)
                        {
                            this.FotosDePortada.Add(new HomeFotoDePortadaViewModel(item));
                        }
                    }
                }
            }
            catch (Exception)
            {


            }

            // Raised whatever the outcome, after the per-item collection notifications.
            RaisePropertyChanged("FotosDePortada");
        }
    }
}
