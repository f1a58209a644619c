/*
 * Loads random cover photos for the company from the fotosAleatorias service and exposes them as a
 * list of HomeFotoDePortadaViewModel. LoadFotosDePortada builds a fresh list and calls
 * EstablecerSourceInFotos on the result. It then wraps each photo and raises ListadoAleatario once
 * at the end. Any failure is swallowed, leaving the list empty or holding only the photos added
 * before the error.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HomeFotosDePortadaViewModel : FotosDePortadasViewModel
    {
        public HomeFotosDePortadaViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
            // Starts as an empty list so bindings never see null before the first load.
            this._ListadoAleatario = new List<HomeFotoDePortadaViewModel>();
        }



        private List<HomeFotoDePortadaViewModel> _ListadoAleatario;
        public List<HomeFotoDePortadaViewModel> ListadoAleatario
        {
            get
            {
                return _ListadoAleatario;
            }
            set
            {
                _ListadoAleatario = value;
                RaisePropertyChanged("ListadoAleatario");
            }
        }

        public async Task LoadFotosDePortada()
        {
            // A new list replaces the old one, so RaisePropertyChanged at the end is the only thing
            // that tells bindings about the new contents.
            this._ListadoAleatario = new List<HomeFotoDePortadaViewModel>();
            try
            {
                var webService = new WebService("fenroza/fotosAleatorias.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                await webService.SendPostJsonAsync();
                // A non-200 status adds nothing and shows no alert.
                if (webService.StatusCodeIs200() == true)
                {
                    var resultado = JsonConvert.DeserializeObject<ResultadoFotosDePortada>(webService.GetHttpRespuesta().Content);
                    resultado.EstablecerSourceInFotos();
                    foreach (var item in resultado.Fotos)
                    {
                        this._ListadoAleatario.Add(new HomeFotoDePortadaViewModel(item));
                    }
                }

            }
            catch (Exception)
            {

            }
            // Runs even after an error, so the view always receives the new, possibly empty, list.
            RaisePropertyChanged("ListadoAleatario");

        }

    }
}
