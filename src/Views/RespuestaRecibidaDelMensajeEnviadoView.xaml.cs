/*
 * Shows a received reply to a sent message as a popup and lets the user rate it. The page builds
 * its view model from the reply and the repository, then registers itself with the rating control,
 * which passes the chosen rating back here to be handed to the view model.
 */
using Rg.Plugins.Popup.Pages;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RespuestaRecibidaDelMensajeEnviadoView : PopupPage , IObjetoCalificado
    {
        public RespuestaRecibidaDelMensajeEnviadoView(RespuestaRecibidaDelMensajeEnviado respuestaRecibidaDelMensajeEnviado,
            IRepuestasRecibidasDeMensajesEnviados repuestasRecibidasDeMensajesEnviados)
        {
            BindingContext = new RespuestaRecibidaDelMensajeEnviadoViewModel(repuestasRecibidasDeMensajesEnviados, respuestaRecibidaDelMensajeEnviado);
            InitializeComponent();
            // The control named viewCalificacion comes from the XAML, so it exists only after
            // InitializeComponent.
            this.viewCalificacion.ObjetoCalificado = this;
        }
        public TipoDeCalificacion TipoDeCalificacionSeleccionada
        {
            // Write-only; the value goes to the view model that the constructor assigned as the
            // binding context.
            set
            {
                (BindingContext as RespuestaRecibidaDelMensajeEnviadoViewModel).TipoDeCalificacionSeleccionada = value;
            }
        }
    }
}
