/*
 * Fetches one company's data by id, using the session token. The constructor fixes the request,
 * and Consultar parses the reply as a list and returns its first element. It returns null when the
 * list is empty, the status is not 200, or anything inside the try throws.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices 
{
    public class EmpresaDatosWebService : WebService
    {
        public EmpresaDatosWebService(int empresa_id) : base("")
        {
            SetNameService("coleccion/empresas.php");
            AddParametroJson("EmpresaId", empresa_id);
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
        }

        /// <summary>
        /// Obtenemos los datos de la empresa y nos devuelve la Empresa
        /// </summary>
        /// <returns></returns>
        public async Task<Empresa> Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    List<Empresa> empresas = JsonConvert.DeserializeObject<List<Empresa>>(GetHttpRespuesta().Content);
                    // A null list, from a reply that is literally null, throws here and is caught,
                    // so it also yields null.
                    if (empresas.Count > 0)
                    {
                        return empresas[0];
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return null;
        }
    }
}
