/*
 * Reuses ClientePedidosEnviadosWebService and changes only the script name and the parameters set
 * in its constructor.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Fenroza.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.Lib.WebServices
{
    public class VendedorPedidosRecibidosWebService : ClientePedidosEnviadosWebService
    {
        public VendedorPedidosRecibidosWebService() : base()
        {
            SetNameService("fenroza/vendedorPedidosRecibidos.php");
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            // EmpresaId is read from the static field now and sent as text.
            AddParametroJson("EmpresaId", EmpresaId.ToString());
        }
    }
}
