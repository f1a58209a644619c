/*
 * Presents one accepted payment method: icon, name and description come straight from the wrapped
 * MedioDePagoAceptado, and Cuentas wraps each of its accounts in a
 * MedioDePagoAceptadoCuentaViewModel. The details command opens DetallesDelMedioDePagoAceptadoPage
 * as an animated popup bound to this same view model, and the close command pops the top popup.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;

namespace Fenroza.ViewModels
{
    public class MedioDePagoAceptadoViewModel : ViewModelBase
    {
        private MedioDePagoAceptado medioDePagoAceptado;

        public MedioDePagoAceptadoViewModel(MedioDePagoAceptado medioDePagoAceptado)
        {
            this.medioDePagoAceptado = medioDePagoAceptado;
        }

        public string SourceIcono
        {
            get
            {
                return this.medioDePagoAceptado.SourceIcono;
            }
        }

        public string Nombre
        {
            get
            {
                return this.medioDePagoAceptado.Nombre;
            }
        }

        public string Descripcion
        {
            get
            {
                return this.medioDePagoAceptado.Descripcion;
            }
        }

        /// <summary>
        /// Builds a new collection on every read, so each binding gets fresh wrappers that reflect
        /// the model's Cuentas at that moment. An empty Cuentas gives an empty collection.
        /// </summary>
        public ObservableCollection<MedioDePagoAceptadoCuentaViewModel> Cuentas
        {
            get
            {
                ObservableCollection<MedioDePagoAceptadoCuentaViewModel> cuentas = new ObservableCollection<MedioDePagoAceptadoCuentaViewModel>();

                foreach (MedioDePagoAceptadoCuenta medioDePago in this.medioDePagoAceptado.Cuentas)
                {
                    cuentas.Add(new MedioDePagoAceptadoCuentaViewModel(medioDePago));
                }

                return cuentas;
            }
        }

        /// <summary>
        /// VISUALIZAR LOS DETALLES DEL SELECCIONADO.
        /// </summary>
        public ICommand CommandVerDetallesDelMedioDePagoAceptado
        {
            get
            {
                return new DelegateCommand(async () => { await this.VerDetallesDelMedioDePagoAceptadoAsync(); }, null);
            }
        }

        private async Task VerDetallesDelMedioDePagoAceptadoAsync()
        {
            await PopupNavigation.Instance.PushAsync(new DetallesDelMedioDePagoAceptadoPage(this), true);
        }


        /// <summary>
        /// CERRAR LA VENTANA
        /// </summary>
        public ICommand CommandCerrarVentana
        {
            get
            {
                return new DelegateCommand(async () => { await this.CerrarVentanaAsync(); }, null);
            }
        }

        /// <summary>
        /// Pops the topmost popup from PopupNavigation with animation, without checking which popup
        /// it is.
        /// </summary>
        private async Task CerrarVentanaAsync()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
