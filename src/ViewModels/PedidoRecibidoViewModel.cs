/*
 * Extends the sent-order view model for the seller's side, adding client details and commands that
 * approve, reject, mark as dispatched, mark as delivered, or phone the client. Each status command
 * asks the user to confirm in a dialog that quotes NumeroDeCompra, calls a seller web service with
 * ClienteCompraId, and only when EnviarAprobacion returns true updates the inherited flags. Those
 * setters write back into the shared PedidoEnviado and raise their notifications, so the order
 * steps from approval to dispatch to delivery.
 */
using System;
using Xamarin.Forms;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System.Windows.Input;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace Fenroza.ViewModels
{
    public class PedidoRecibidoViewModel : PedidoEnviadoViewModel
    {
        /// <summary>
        /// Holds the same PedidoEnviado passed to the base constructor; the base field is private,
        /// so this type keeps its own reference to read client data.
        /// </summary>
        private PedidoEnviado pedidoEnviado;
        public string ClienteNombre { get => pedidoEnviado.ClienteNombre; }
        public string ClienteFotoPerfil { get => pedidoEnviado.ClienteFotoPerfil; }
        public string ClienteIdentificacion { get => pedidoEnviado.ClienteIdentificacion; }
        public string ClienteDireccionFiscal { get => pedidoEnviado.ClienteDireccionFiscal; }
        public string ClienteTelefono { get => pedidoEnviado.ClienteTelefono; }
        public bool IsTelefonoCliente {
            get
            {
                // Null or empty means no phone, the same test LlamarClienteAsync applies before
                // dialing.
                if (!string.IsNullOrEmpty(pedidoEnviado.ClienteTelefono))
                {
                    return true;
                }
                return false;
            }
        }
        public string TextButtonLlamarCliente { get => "LLamar al cliente"; }

        public PedidoRecibidoViewModel(PedidoEnviado pedidoEnviado) : base(pedidoEnviado)
        {
            this.pedidoEnviado = pedidoEnviado;
        }

        /// <summary>
        /// Hides rather than overrides the base command: bindings against this type get the
        /// PedidoRecibidoDetallesPage version, while code holding the object as
        /// PedidoEnviadoViewModel gets the base one, which opens PedidoEnviadoDetallesPage.
        /// </summary>
        public new ICommand CommandVisualizarPedido
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await VisualizarPedidoAsync();
                });
            }
        }
        /// <summary>
        /// This private method is separate from the base method of the same name, and the base
        /// command never calls it.
        /// </summary>
        private async Task VisualizarPedidoAsync()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new PedidoRecibidoDetallesPage(this));
        }

        public ICommand CommandAprobarPedido
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await AprobarPedidoAsync();
                });
            }
        }
        private async Task AprobarPedidoAsync()
        {
            if (await Application.Current.MainPage.DisplayAlert("Aprobar pedido", "Presione aceptar para aprobar el pedido #" + pedidoEnviado.NumeroDeCompra + " o de lo contrario presione cancelar", "Aceptar", "Cancelar"))
            {
                // On success three setters run in order, each raising its own notification: a
                // pending order goes from IsPorAprobar true and IsPorSerDespachado false to the
                // reverse, with IsDarPedidoPorEntregado turned on as well.
                if (await new VendedorDarPedidoPorAprobadoWebService(pedidoEnviado.ClienteCompraId).EnviarAprobacion())
                {
                    IsPorAprobar = false;
                    IsPorSerDespachado = true;
                    IsDarPedidoPorEntregado = true;
                }
            }
        }

        public ICommand CommandRechazarPedido
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await RechazarPedidoAsync();
                });
            }
        }
        private async Task RechazarPedidoAsync()
        {
            if (await Application.Current.MainPage.DisplayAlert("Rechazar pedido", "Presione aceptar para rechazar el pedido #" + pedidoEnviado.NumeroDeCompra + " o de lo contrario presione cancelar", "Aceptar", "Cancelar"))
            {
                // Rejection clears only IsPorAprobar; the dispatch and delivery flags stay as they
                // were.
                if (await new VendedorDarPedidoPorRechazadoWebService(pedidoEnviado.ClienteCompraId).EnviarAprobacion())
                {
                    IsPorAprobar = false;
                }
            }
        }

        public ICommand CommandDarPedidoPorDespachado
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await DarPedidoPorDespachadoAsync();
                });
            }
        }
        private async Task DarPedidoPorDespachadoAsync()
        {
            if (await Application.Current.MainPage.DisplayAlert("Dar pedido por despachado", "Presione aceptar para dar el pedido #"+ pedidoEnviado.NumeroDeCompra + " por despachado o de lo contrario presione cancelar", "Aceptar", "Cancelar"))
            {
                // Success turns off IsPorSerDespachado and turns on IsDarPedidoPorRecibido, the
                // flag that the base DarPedidoPorRecibidoAsync later clears.
                if (await new VendedorDarPedidoPorDespachadoWebService(pedidoEnviado.ClienteCompraId).EnviarAprobacion())
                {
                    IsPorSerDespachado = false;
                    IsDarPedidoPorRecibido = true;
                }
            }
        }

        public ICommand CommandDarPorEntregado
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await DarPorEntregadoAsync();
                });
            }
        }
        private async Task DarPorEntregadoAsync()
        {
            if (await Application.Current.MainPage.DisplayAlert("Dar por entregado al cliente", "Presione aceptar para dar el pedido #" + pedidoEnviado.NumeroDeCompra + " por entregado al cliente o de lo contrario presione cancelar", "Aceptar", "Cancelar"))
            {
                // This calls VendedorDarPedidoPorRecibidoWebService, and on success clears all
                // three progress flags, ending the sequence.
                if (await new VendedorDarPedidoPorRecibidoWebService(pedidoEnviado.ClienteCompraId).EnviarAprobacion())
                {
                    IsPorSerDespachado = false;
                    IsDarPedidoPorRecibido = false;
                    IsDarPedidoPorEntregado = false;
                }
            }
        }

        public ICommand CommandLlamarCliente
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await LlamarClienteAsync();
                });
            }
        }
        private async Task LlamarClienteAsync()
        {
            // A null or empty phone makes the command do nothing, with no message; any exception
            // from PhoneDialer.Open, such as an unparsable number or a device without a dialer, is
            // answered with an apology alert instead.
            if (!string.IsNullOrEmpty(ClienteTelefono))
            {
                try
                {
                    PhoneDialer.Open(ClienteTelefono);
                }
                catch
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo llamar al marcador teléfonico, seguramente por que el número telefonico tiene un formato incorrecto.", "Aceptar");
                }
                
            }
        }
    }
}
