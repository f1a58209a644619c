/*
 * Fetches the registration data of the company in Empresa.EmpresaId, using the session token.
 * Obtener sets the endpoint and parameters on each call and posts synchronously. It returns null
 * on a non-200 reply or on any exception, including one from the send.
 */
using System;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;

namespace Fenroza.Lib.WebServices
{
    public class DatosDeRegitroDeEmpresaActualWebService : WebService
    {
        public EmpresaRegistro Obtener()
        {
            EmpresaRegistro empresaRegistro = null;
            try
            {
                SetNameService("fenroza/datosDeRegistroDeLaEmpresa.php");
                AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                // Uses Empresa.EmpresaId rather than the plain EmpresaId that the other services
                // send.
                AddParametroJson("EmpresaId", Empresa.EmpresaId);
                
                SendPostJson();
                if (StatusCodeIs200())
                {
                    empresaRegistro = JsonConvert.DeserializeObject<EmpresaRegistro>(GetHttpRespuesta().Content);
                }
            }
            catch (Exception)
            {
            }
            return empresaRegistro;
        }

        public DatosDeRegitroDeEmpresaActualWebService() : base("")
        {
        }
    }
}
