/*
 * Fetches the cover photos for a company and wraps each one in a view model for the home screen.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class FotosDePortadasWebService : WebService
    {
        /// <summary>
        /// Parameters are added once here. Reading UserSesion.userSesion.TokenSecurity needs a
        /// current session and runs outside any try.
        /// </summary>
        public FotosDePortadasWebService(int empresa_id) : base()
        {
            SetNameService("fenroza/fotosAleatorias.php");
            AddParametroJson("EmpresaId", empresa_id);
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
        }

        /// <summary>
        /// Returns an empty collection, never null, on a non-200 status, a failed send or any
        /// exception, including a null or unparsable body.
        /// </summary>
        public async Task<ObservableCollection<HomeFotoDePortadaViewModel>> Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var resultado = JsonConvert.DeserializeObject<ResultadoFotosDePortada>(
                                            GetHttpRespuesta().Content);
                    // Called on the deserialized result before the loop, so each view model is
                    // built from the photos after this step.
                    resultado.EstablecerSourceInFotos();
                    var observableHomeFotoDePortadaViewModels = new ObservableCollection<HomeFotoDePortadaViewModel>();
                    foreach (var item in resultado.Fotos)
                    {
                        observableHomeFotoDePortadaViewModels.Add(new HomeFotoDePortadaViewModel(item));
                    }
                    return observableHomeFotoDePortadaViewModels;
                }
            }
            catch (Exception e)
            {

            }
            return new ObservableCollection<HomeFotoDePortadaViewModel>();
        }
    }
}
