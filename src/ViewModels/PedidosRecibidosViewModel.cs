/*
 * Loads the seller's received orders from VendedorPedidosRecibidosWebService into
 * PedidoRecibidoViewModel items, so each entry carries the seller commands, and toggles IsBusy,
 * IsVisibleRealizarOperacion and IsVisibleMensaje around the load; CommandRecargarPedidos runs it
 * again.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;
using System.Windows.Input;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.Model;

namespace Fenroza.ViewModels
{
    public class PedidosRecibidosViewModel : ViewModelBase
    {
        public ObservableCollection<PedidoRecibidoViewModel> Pedidos { get; set; }

        private bool _IsVisibleMensaje;
        public bool IsVisibleMensaje { get => _IsVisibleMensaje; set { _IsVisibleMensaje = value; RaisePropertyChanged(nameof(IsVisibleMensaje)); } }

        public PedidosRecibidosViewModel()
        {
            Pedidos = new ObservableCollection<PedidoRecibidoViewModel>();
            IsVisibleMensaje = false;
            IsBusy = false;
            IsVisibleRealizarOperacion = true;
        }

        /// <summary>
        /// IsBusy goes true and the operation controls hide before the list is emptied, and both
        /// revert after the try/catch, so a caught failure still ends the busy state.
        /// </summary>
        public async Task LoadPedidos()
        {
            IsBusy = true;
            IsVisibleRealizarOperacion = false;
            IsVisibleMensaje = false;

            Pedidos.Clear();

            try
            {
                var pedidosRecibidosWebService = new VendedorPedidosRecibidosWebService();
                // Consultar must finish before getPedidos supplies the orders.
                await pedidosRecibidosWebService.Consultar();


                foreach (var item in pedidosRecibidosWebService.getPedidos())
                {
                    Pedidos.Add(new PedidoRecibidoViewModel(item));
                }
            }
            catch (Exception)
            {
                // On failure the bound list is cleared of any partially added orders, so it is
                // empty.
                Pedidos.Clear();
            }

            // True when nothing is listed, whether the service returned no orders or the load
            // threw.
            IsVisibleMensaje = Pedidos.Count == 0;
            IsBusy = false;
            IsVisibleRealizarOperacion = true;
        }

        public ICommand CommandRecargarPedidos
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await LoadPedidos();
                });
            }
        }
    }
}
