/*
 * Posts a username and password and returns the deserialized session when the server reports
 * success.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenroza.Lib.WebServices.Base;

namespace Fenroza.Lib.WebServices
{
    public class LoginWebService : WebService
    {
        public LoginWebService(string username, string password) : base()
        {
            SetNameService("fenroza/autentificarse.php");
            AddParametroJson("Username", username);
            AddParametroJson("Password", password);
        }

        /// <summary>
        /// Null on a non-200 status, a failed send, an unparsable body or IsOperacionExitosa false.
        /// The returned session is not stored here; the caller decides what to do with it.
        /// </summary>
        public async Task<UserSesion> Autentificarse()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    var userSesion = JsonConvert.DeserializeObject<UserSesion>(GetHttpRespuesta().Content);
                    if (userSesion.IsOperacionExitosa)
                        return userSesion;
                }
            }
            catch (Exception e)
            {

            }
            return null;
        }
    }
}
