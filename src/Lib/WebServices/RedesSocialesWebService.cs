/*
 * Fetches the social networks of a company and turns each into a button view model.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class RedesSocialesWebService : WebService
    {
        /// <summary>
        /// Only the company id is sent, with no session token, so no session is needed.
        /// </summary>
        public RedesSocialesWebService(int empresa_id) : base()
        {
            SetNameService("coleccion/empresaRedesSociales.php");
            AddParametroJson("EmpresaId", empresa_id);
        }

        /// <summary>
        /// A non-200 status, a failed send or a body that is null or unparsable ends in the catch
        /// or the fallback and yields an empty collection, not null.
        /// </summary>
        public async Task<ObservableCollection<RedSocialButtonViewModel>> Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var redesSociales = JsonConvert.DeserializeObject<List<RedSocial>>(
                                           GetHttpRespuesta().Content);
                    var redSocialButtonViewModels = new ObservableCollection<RedSocialButtonViewModel>();

                    // Keeps the order of the array.
                    foreach (var item in redesSociales)
                    {
                        redSocialButtonViewModels.Add(new RedSocialButtonViewModel(item));
                    }

                    return redSocialButtonViewModels;
                }
            }
            catch (Exception e)
            {

            }
            return new ObservableCollection<RedSocialButtonViewModel>();
        }
    }
}
