/*
 * Holds the list of cover photos for the management page. LoadFotosAsync fetches the list from the
 * server for the current company, and a command opens an empty form to add a new photo. The list
 * is replaced as a whole, never changed item by item.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionFotosDePortadaViewModel : ViewModelBase
    {
        List<FotoDePortada> _FotosDePortada;

        public GestionFotosDePortadaViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
            // Starts empty so bindings have a list before LoadFotosAsync finishes.
            this.FotosDePortada = new List<FotoDePortada>();
        }

        /// <summary>
        /// A plain List sends no per-item notices, so the view refreshes only when a new list is
        /// assigned through this setter.
        /// </summary>
        public List<FotoDePortada> FotosDePortada
        {
            get {
               return this._FotosDePortada;
            }
            set
            {
                this._FotosDePortada = value;
                RaisePropertyChanged("FotosDePortada");

            }
        }

        public ICommand CommandAgregarNuevaFotoDePortada
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await AgregarNuevaFotoDePortadaAsync();
                });
            }
        }

        private async Task AgregarNuevaFotoDePortadaAsync()
        {
            // Parameterless page for creating a photo, unlike the edit path, which passes an item
            // view model.
            GestionFotoDePortadaFormularioPage pagina = new GestionFotoDePortadaFormularioPage();
            await this.Navigation.PushAsync(pagina);
        }

        /// <summary>
        /// IsBusy stays true for the whole request and is cleared after both the success and
        /// failure paths, because errors are caught and shown as an alert instead of being thrown.
        /// </summary>
        public async Task LoadFotosAsync()
        {
            this.IsBusy = true;
            try
            {
                WebService webService = new WebService("console/fotosDePortadas.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {
                    var resultado = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoFotosDePortada>(webService.GetHttpRespuesta().Content);
                    // Runs on the result before the list is assigned, so bindings never receive
                    // the list without this step.
                    resultado.EstablecerSourceInFotos();
                    this.FotosDePortada = resultado.Fotos;

                }
                else
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");

            }catch(Exception)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            IsBusy = false;
        }

    }
}
