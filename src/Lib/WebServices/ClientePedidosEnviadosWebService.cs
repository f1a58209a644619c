/*
 * Fetches the orders sent by the session's client and keeps them in a private collection exposed
 * through getPedidos. Consultar must be awaited first. Before that call, and after an exception,
 * getPedidos returns an empty collection; a non-200 reply leaves the previous contents in place.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices
{
    public class ClientePedidosEnviadosWebService : WebService
    {
        private ObservableCollection<PedidoEnviado> Pedidos { get; set; }
        public ClientePedidosEnviadosWebService() : base("")
        {
            Pedidos = new ObservableCollection<PedidoEnviado>();
            SetNameService("fenroza/clientePedidosEnviados.php");
            AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
        }

        public async Task Consultar()
        {
            try
            {
                await SendPostJsonAsync();
                if (StatusCodeIs200())
                {
                    // Replaces the collection object rather than filling it, so a reference taken
                    // from an earlier getPedidos call keeps the old items.
                    Pedidos = JsonConvert.DeserializeObject<ObservableCollection<PedidoEnviado>>(GetHttpRespuesta().Content);
                }
            }
            catch (Exception)
            {
                Pedidos = new ObservableCollection<PedidoEnviado>();
            }
        }
        public ObservableCollection<PedidoEnviado> getPedidos()
        {
            return Pedidos;
        }
    }
}
