/*
 * Presents a PedidoEnviado to the buyer's screens. Read-only properties pass model values through
 * or format them, and the settable status flags write back into the same model object before
 * calling RaisePropertyChanged. The constructor wraps every entry of the order's Sucursales once.
 * Commands either open a details page or a payment-confirmation page with this instance as their
 * context, or ask the user to confirm, call a web service and clear IsDarPedidoPorRecibido only
 * when the call reports success. PedidoRecibidoViewModel derives from this type and drives the
 * same flags.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System.Windows.Input;
using Fenroza.Lib.WebServices;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Fenroza.ViewModels
{
    public class PedidoEnviadoViewModel : ViewModelBase
    {
        private PedidoEnviado pedidoEnviado;
        public ObservableCollection<PedidoEnviadoSucursalViewModel> Sucursales { get; set; }

        public PedidoEnviadoViewModel(PedidoEnviado pedidoEnviado)
        {
            this.pedidoEnviado = pedidoEnviado;
            Sucursales = new ObservableCollection<PedidoEnviadoSucursalViewModel>();
            // pedidoEnviado.Sucursales must be non-null here or the foreach throws; the collection
            // is filled once and does not follow later model changes.
            foreach (var item in pedidoEnviado.Sucursales)
            {
                Sucursales.Add(new PedidoEnviadoSucursalViewModel(item));
            }
        }

        public string EmpresaNombre { get => pedidoEnviado.EmpresaNombre; }
        public string EmpresaLogo { get => pedidoEnviado.EmpresaLogo; }
        public string NumeroDeCompra { get => pedidoEnviado.NumeroDeCompra; }
        public string EnvioDireccion { get => pedidoEnviado.EnvioDireccion; }
        public bool IsPuntoDeReferencia
        {
            get
            {
                // Only null and empty count as absent, so a reference made of a single space still
                // yields true.
                if(!string.IsNullOrEmpty(pedidoEnviado.EnvioPuntoDeReferencia))
                {
                    return true;
                }
                return false;
            }
        }

        public string EnvioPuntoDeReferencia { get => pedidoEnviado.EnvioPuntoDeReferencia; }
        public bool IsObservacion {
            get
            {
                if (!string.IsNullOrEmpty(pedidoEnviado.EnvioObservacion))
                {
                    return true;
                }
                return false;
            }
        }
        public string EnvioObservacion { get => pedidoEnviado.EnvioObservacion; }
        /// <summary>
        /// Setters write straight into the wrapped model, so the new value is also seen by any
        /// other view model holding the same PedidoEnviado, such as the derived
        /// PedidoRecibidoViewModel.
        /// </summary>
        public bool IsPorAprobar { get => pedidoEnviado.IsPorAprobar; set {
                pedidoEnviado.IsPorAprobar = value;
                RaisePropertyChanged(nameof(IsPorAprobar));
            }
        }
        /// <summary>
        /// Unlike the flags around it this one has no setter, so nothing here changes it or raises
        /// a notification for it.
        /// </summary>
        public bool IsPorConfirmarPago { get => pedidoEnviado.IsPorConfirmarPago; }
        public bool IsDarPedidoPorRecibido { get => pedidoEnviado.IsDarPedidoPorRecibido; set {
                pedidoEnviado.IsDarPedidoPorRecibido = value;
                RaisePropertyChanged(nameof(IsDarPedidoPorRecibido));
            }
        }
        public bool IsPorVerificarPago { get => pedidoEnviado.IsPorVerificarPago; set {
                pedidoEnviado.IsPorVerificarPago = value;
                RaisePropertyChanged(nameof(IsPorVerificarPago));
            }
        }
        public bool IsPorSerDespachado { get => pedidoEnviado.IsPorSerDespachado; set {
                pedidoEnviado.IsPorSerDespachado = value;
                RaisePropertyChanged(nameof(IsPorSerDespachado));
            }
        }
        public bool IsDarPedidoPorEntregado { get => pedidoEnviado.IsDarPedidoPorEntregado; set {
                pedidoEnviado.IsDarPedidoPorEntregado = value;
                RaisePropertyChanged(nameof(IsDarPedidoPorEntregado));
            }
        }
        /// <summary>
        /// N2 uses the current culture's separators with two decimals, e.g. 1234.5 becomes
        /// "1,234.50" under en-US.
        /// </summary>
        public string TotalCompraGeneralFormateada { get => pedidoEnviado.TotalCompraGenerral.ToString("N2"); }

        public ICommand CommandVisualizarPedido
        {
            get
            {
                // Each read of the property builds a new command that wraps the async method.
                return new DelegateCommand(async () =>
                {
                    await VisualizarPedidoAsync();
                });
            }
        }
        private async Task VisualizarPedidoAsync()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new PedidoEnviadoDetallesPage(this));
        }

        public ICommand CommandConfirmarPago
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await ConfirmarPagoAsync();
                });
            }
        }
        private async Task ConfirmarPagoAsync()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new EnviarConfirmacionDePagoPage(this));
        }

        public ICommand CommandDarPedidoPorRecibido
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await DarPedidoPorRecibidoAsync();
                });
            }
        }
        private async Task DarPedidoPorRecibidoAsync()
        {
            // Choosing Cancelar does nothing; the flag is cleared only when EnviarAprobacion
            // returns true, so a false result leaves the state unchanged.
            var respuestaUsuario = await Application.Current.MainPage.DisplayAlert("Dar su pedido por recibido", "Presione aceptar para dar su pedido por recibido o de lo contrario presione cancelar", "Aceptar", "Cancelar");
            if (respuestaUsuario)
            {
                var clienteDarPedidoPorRecibidoWebService = new ClienteDarPedidoPorRecibidoWebService(pedidoEnviado.ClienteCompraId);
                if (await clienteDarPedidoPorRecibidoWebService.EnviarAprobacion())
                {
                    IsDarPedidoPorRecibido = false;
                }
            }
        }
    }
}
