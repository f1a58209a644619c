/*
 * Drives the popup where the user reads the reply received to a sent message and rates it. Text,
 * logo and dates are read from RespuestaRecibidaDelMensajeEnviado. Choosing a rating in
 * TipoDeCalificacionSeleccionada enables sending. Sending asks for confirmation and posts through
 * EnviarCalificacionRespuestaRecibidaWebService, which is given this view model. On success the
 * popup closes through the IRepuestasRecibidasDeMensajesEnviados host. IsEnviarCalificacion,
 * IsCalificarDespues and TextEnviarCalificacion are the UI state this flow toggles.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class RespuestaRecibidaDelMensajeEnviadoViewModel : ViewModelBase
    {
        /// <summary>
        /// Host of the popup. CerrarPopupPageAsync is called on it after a successful send or when
        /// the user chooses to rate later.
        /// </summary>
        readonly IRepuestasRecibidasDeMensajesEnviados repuestasRecibidasDeMensajesEnviados;

        readonly RespuestaRecibidaDelMensajeEnviado respuestaRecibidaDelMensajeEnviado;

        public RespuestaRecibidaDelMensajeEnviadoViewModel(IRepuestasRecibidasDeMensajesEnviados repuestasRecibidasDeMensajesEnviados, RespuestaRecibidaDelMensajeEnviado respuestaRecibidaDelMensajeEnviado)
        {

            this.repuestasRecibidasDeMensajesEnviados = repuestasRecibidasDeMensajesEnviados;
            this.respuestaRecibidaDelMensajeEnviado = respuestaRecibidaDelMensajeEnviado;

            // Initial state: sending is unavailable until a rating is chosen, the rate-later
            // option is shown, and the button is labelled for sending. Assigning null to the
            // selection afterwards also turns IsEnviarCalificacion back to false.
            IsEnviarCalificacion = false;
            IsCalificarDespues = true;
            TextEnviarCalificacion = "Enviar calificación";
            TipoDeCalificacionSeleccionada = null;

        }


        public string EmpresaSourceLogo
        {
            get
            {
                return respuestaRecibidaDelMensajeEnviado.EmpresaSourceLogo;
            }
        }

        public string Asunto
        {
            get
            {
                return respuestaRecibidaDelMensajeEnviado.Asunto;
            }
        }

        public string Descripcion
        {
            get { 
                return respuestaRecibidaDelMensajeEnviado.Descripcion; 
            }
        }

        public string RespuestaRecibida
        {
            get
            {
                return respuestaRecibidaDelMensajeEnviado.RespuestaRecibida;
            }
        }

        private bool _IsEnviarCalificacion;
        public bool IsEnviarCalificacion
        {
            get
            {
                return _IsEnviarCalificacion;
            }
            set
            {
                _IsEnviarCalificacion = value;
                RaisePropertyChanged("IsEnviarCalificacion");
            }
        }

        public string RespuestaNumeroDe
        {
            get
            {
                return respuestaRecibidaDelMensajeEnviado.RespuestaNumeroDe;
            }
        }

        /// <summary>
        /// DateTime.Parse reads the stored text using the current culture and throws
        /// FormatException if it cannot parse it. The result is shown as day-month-year separated
        /// by dashes.
        /// </summary>
        public string FechaDeRespuesta
        {
            get
            {
                return DateTime.Parse(respuestaRecibidaDelMensajeEnviado.FechaDeRespuesta).ToString("dd-MM-yyyy");
            }
        }

        public string FechaDelMensaje
        {
            get
            {
                return DateTime.Parse(respuestaRecibidaDelMensajeEnviado.FechaDelMensaje).ToString("dd-MM-yyyy");
            }
        }


        private string _TextEnviarCalificacion;
        public string TextEnviarCalificacion
        {
            get
            {

                return _TextEnviarCalificacion;

            }
            set
            {
                _TextEnviarCalificacion = value;
                RaisePropertyChanged("TextEnviarCalificacion");
            }
        }

        private bool _IsCalificarDespues;
        public bool IsCalificarDespues
        {
            get
            {
                return _IsCalificarDespues;
            }
            set
            {
                _IsCalificarDespues = value;
                RaisePropertyChanged("IsCalificarDespues");
            }
        }


        public int ReclamoOrSugerenciaId
        {
            get
            {
                return respuestaRecibidaDelMensajeEnviado.ReclamoOrSugerenciaId;
            }
        }

        public List<TipoDeCalificacion> Calificaciones
        {
            get
            {
                return respuestaRecibidaDelMensajeEnviado.Calificaciones;
            }
        }


        public TipoDeCalificacion _TipoDeCalificacionSeleccionada;


        /// <summary>
        /// Every assignment keeps IsEnviarCalificacion in step: true for a chosen rating and false
        /// for null.
        /// </summary>
        public TipoDeCalificacion TipoDeCalificacionSeleccionada
        {
            get
            {
                return _TipoDeCalificacionSeleccionada;
            }
            set
            {
                _TipoDeCalificacionSeleccionada = value;
                RaisePropertyChanged("TipoDeCalificacionSeleccionada");

                if (_TipoDeCalificacionSeleccionada == null)
                {
                    IsEnviarCalificacion = false;
                }
                else
                {
                    IsEnviarCalificacion = true;
                }

            }
        }

        public ICommand CommandEnviarCalificacion
        {
            get
            {
                return new DelegateCommand(async () => await EnviarCalificacionAsync()); 
            }
        }

        /// <summary>
        /// Reads TipoDeCalificacionSeleccionada.Nombre for the confirmation text, so it relies on a
        /// rating being selected, which IsEnviarCalificacion tracks.
        /// </summary>
        async Task EnviarCalificacionAsync()
        {

            if(await Application.Current.MainPage.DisplayAlert("Confirmar calificación", "¿Dese proceder a enviar su calificación de esta respuesta como '" + TipoDeCalificacionSeleccionada.Nombre + "'?", "Si", "No") == true)
            {
                // While the request runs, the button reads "Enviando..." and the rate-later option
                // is hidden. Both are restored only on failure, because success closes the popup.
                TextEnviarCalificacion = "Enviando...";

                IsCalificarDespues = false;

                // The sender is given this view model, and its IsEnviado reports the outcome once
                // Enviar has completed.
                EnviarCalificacionRespuestaRecibidaWebService enviarCalificacion = new EnviarCalificacionRespuestaRecibidaWebService(this);

                await enviarCalificacion.Enviar();

                if (enviarCalificacion.IsEnviado)
                {

                    await Application.Current.MainPage.DisplayAlert("Gracias", "Su calificación ha sido enviada.", "Aceptar");

                    repuestasRecibidasDeMensajesEnviados.CerrarPopupPageAsync();
                }
                else
                {
                    
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo enviar la calificación, intentelo mas tarde", "Aceptar");

                    TextEnviarCalificacion = "Enviar calificación";
                    IsCalificarDespues = true;
                }

            }

        }

        public ICommand CommandCalificarDespues
        {
            get
            {
                return new DelegateCommand(async () => await CalificarDespuesAsync());
            }
        }

        /// <summary>
        /// Returns 0 when no rating is selected; otherwise it returns the selected rating's Id.
        /// </summary>
        public int TipoDeCalificacionId {

            get
            {
                if(TipoDeCalificacionSeleccionada != null)
                {
                    return TipoDeCalificacionSeleccionada.Id;
                }

                return 0;
            }

        }

        /// <summary>
        /// Closes the popup through the host without sending anything.
        /// </summary>
        async Task CalificarDespuesAsync()
        {
            repuestasRecibidasDeMensajesEnviados.CerrarPopupPageAsync();
        }

    }
}
