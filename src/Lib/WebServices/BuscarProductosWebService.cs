/*
 * Builds a product search request with the session token and company ids; this class declares no
 * method that sends it.
 */
using Fenroza.Lib.WebServices.Base;

namespace Fenroza.Lib.WebServices
{
    public class BuscarProductosWebService : WebService
    {
        public BuscarProductosWebService(string filtro, bool is_similares) : base("")
        {
            SetNameService("fenroza/buscarProductos.php");
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            AddParametroJson("EmpresaId", EmpresaId.ToString());
            AddParametroJson("EmpresaGrupoId", EmpresaGrupoId.ToString());
            // is_similares picks the key: the text goes out as Generico when true and as Filtro
            // otherwise, never under both.
            if (is_similares)
            {
                AddParametroJson("Generico", filtro);
            }
            else
            {
                AddParametroJson("Filtro", filtro);
            }
            
            
        }
        
    }
}
