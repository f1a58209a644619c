/*
 * Sends a product search for the home screen and turns the JSON reply into a
 * BuscadorDeProductosEnHome. The constructor sets the endpoint and every parameter, so
 * ConsultarDatos only has to post and parse. It returns null when the status is not 200 or when
 * anything inside its try throws, including reading properties of a null reply.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
namespace Fenroza.Lib.WebServices
{
    public class BuscadorDeProductosEnHomeWebService : WebService
    {
        public BuscadorDeProductosEnHomeWebService(string texto_buscar, string codigo_producto = "") : base("")
        {
            SetNameService("fenroza/buscadorDeProductosEnHome.php");
            AddParametroJson("EmpresaId", EmpresaId.ToString());
            AddParametroJson("EmpresaGrupoId", EmpresaGrupoId.ToString());
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("ProductoCodigo", codigo_producto);
            // The same search text goes out under both Buscar and Filtro.
            AddParametroJson("Buscar", texto_buscar);
            AddParametroJson("Filtro", texto_buscar);
        }

        public async Task<BuscadorDeProductosEnHome> ConsultarDatos()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    BuscadorDeProductosEnHome buscadorDeProductosEnHome = JsonConvert.DeserializeObject<BuscadorDeProductosEnHome>(GetHttpRespuesta().Content);
                    // Photo sources are set up only when IsQuizasQuisisteBuscar is false and a
                    // product list came back; otherwise the reply is returned as parsed.
                    if (!buscadorDeProductosEnHome.IsQuizasQuisisteBuscar && buscadorDeProductosEnHome.RespuestaBuscadorDeProductos != null)
                    {
                        buscadorDeProductosEnHome.RespuestaBuscadorDeProductos.EstablecerSourceInFotos();
                    }
                    return buscadorDeProductosEnHome;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
