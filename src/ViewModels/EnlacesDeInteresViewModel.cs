/*
 * Fetches the links of interest for the currently selected company and group from
 * "coleccion/empresaEnlacesDeInteres.php" and returns the deserialized list.
 */
using Fenroza.ViewModels.Lib;
using Fenroza.Lib.Model;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Fenroza.Lib.WebServices.Base;
using Newtonsoft.Json;
using System;

namespace Fenroza.ViewModels
{
    public class EnlacesDeInteresViewModel : ViewModelBase
    {
        public EnlacesDeInteresViewModel(INavigation navigation)
        {
            Navigation = navigation;
        }

        public async Task<List<EnlaceDeInteres>> GetEnLacesDeInteres()
        {
            // On an exception or a non-200 reply, the caller gets this empty list.
            List<EnlaceDeInteres> lista = new List<EnlaceDeInteres>();
            try
            {
                WebService WebService = new WebService("coleccion/empresaEnlacesDeInteres.php");
                WebService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                // The local is named WebService and has type WebService, so these names still
                // reach the static EmpresaId and EmpresaGrupoId that EmpresaViewModel sets when a
                // company is selected.
                WebService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                WebService.AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId);
                await WebService.SendPostJsonAsync();

                if (WebService.StatusCodeIs200())
                {
                    lista = JsonConvert.DeserializeObject<List<EnlaceDeInteres>>(WebService.GetHttpRespuesta().Content);
                }
            }
            catch (Exception) { }

            return lista;
        }
    }
}
