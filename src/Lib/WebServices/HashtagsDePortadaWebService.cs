/*
 * Fetches the hashtags of a company and turns each into a filter view model.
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
    public class HashtagsDePortadaWebService : WebService
    {
        /// <summary>
        /// No session token is sent, so building this service does not need a session.
        /// </summary>
        public HashtagsDePortadaWebService(int empresa_id) : base()
        {
            SetNameService("coleccion/hashtag.php");
            AddParametroJson("EmpresaId", empresa_id);
        }

        /// <summary>
        /// Any failure, including a null body or a missing Hashtags list, is caught and gives an
        /// empty collection instead of null.
        /// </summary>
        public async Task<ObservableCollection<FiltroHashtagViewModel>> Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var resultado = JsonConvert.DeserializeObject<ResultadoColeccionHashtag>(
                                            GetHttpRespuesta().Content);
                    var observableFiltroHashtagViewModels = new ObservableCollection<FiltroHashtagViewModel>();
                    // Keeps the server's order of hashtags.
                    foreach (var item in resultado.Hashtags)
                    {
                        observableFiltroHashtagViewModels.Add(new FiltroHashtagViewModel(item));
                    }
                    return observableFiltroHashtagViewModels;
                }
            }
            catch (Exception e)
            {

            }
            return new ObservableCollection<FiltroHashtagViewModel>();
        }
    }
}
