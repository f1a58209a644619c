/*
 * Fetches the online store data for a company, optionally with company details, sending
 * credentials, group id and session token.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;

namespace Fenroza.Lib.WebServices
{
    public class TiendaOnlineWebService : WebService
    {
        public TiendaOnlineWebService(
                    int empresa_id,
                    bool is_consultar_datos_empresa,
                    string username,
                    string password
            ) : base()
        {
            SetNameService("fenroza/datosTiendaOnline.php");
            AddParametroJson("EmpresaId", empresa_id);
            // Stored as a bool, so it is serialized as a JSON true or false rather than text.
            AddParametroJson("IsConsultarDatosEmpresa", is_consultar_datos_empresa);
            AddParametroJson("Username", username);
            AddParametroJson("Password", password);
            // Reads the static EmpresaGrupoId at construction time.
            AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId );
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
        }

        /// <summary>
        /// Returns the deserialized store, or null for a non-200 status, a failed send, a null body
        /// or any exception. Callers must check for null.
        /// </summary>
        public async Task<TiendaOnline> ConsultarDatos()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var tienda = JsonConvert.DeserializeObject<TiendaOnline>(
                                           GetHttpRespuesta().Content);
                    if (tienda != null)
                    {
                        return tienda;
                    }
                }
            }
            catch (Exception e)
            {

            }
            return null;
        }
    }
}
