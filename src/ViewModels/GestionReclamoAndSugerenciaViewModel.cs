/*
 * Shows one complaint or suggestion record on a detail screen and lets the user send a reply to
 * it. Most properties are read-only text built from the record's fields. A few hold screen state:
 * the reply draft, whether the reply buttons and the extra customer details are shown, and the
 * send button's label. Their setters also raise notifications for the derived properties that
 * depend on them. Sending asks for confirmation and posts the draft. On a successful result it
 * writes the reply details into the same record and raises changes, so the screen switches from
 * the reply form to the answered view.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionReclamoAndSugerenciaViewModel : ViewModelBase
    {
        #region Attributes

        /// <summary>
        /// The record on screen; a successful send mutates it in place, so any other holder of this
        /// object sees the answered state as well.
        /// </summary>
        private ReclamoOrSugerencia reclamoOrSugerencia;
        /// <summary>
        /// Reply draft; starts as "" so its Length can be read by the counter and the send check
        /// before the user types anything.
        /// </summary>
        private string _MensajeParaResponder { get; set; }

        private bool _IsVisibleBloqueButtonsRespuesta { get; set; }
        private bool _IsVisibleInformacionExtra { get; set; }

        private string _TextEnviarRespuesta { get; set; }

        #endregion

        #region Constructor

        public GestionReclamoAndSugerenciaViewModel(INavigation navigation, ReclamoOrSugerencia reclamoOrSugerencia)
        {
            this.Navigation = navigation;
            this.reclamoOrSugerencia = reclamoOrSugerencia;

            this._MensajeParaResponder = "";
            this._IsVisibleBloqueButtonsRespuesta = false;
            this._IsVisibleInformacionExtra = false;
            // Set through the property rather than the backing field, so a change notification is
            // raised too.
            this.TextEnviarRespuesta = "Enviar respuesta";
        }

        #endregion

        #region Getters and Setters

        public string NombreOrRazonSocial
        {
            get
            {
                return reclamoOrSugerencia.NombreOrRazonSocial;
            }
        }

        public string FechaAndHoraDelMensaje
        {
            get
            {
                // DateTime.Parse uses the current culture and throws if the text is not a date.
                DateTime date = DateTime.Parse(reclamoOrSugerencia.MensajeFechaAndHora);
                // Joins the day/month/year part and the 24-hour time with " a las ".
                return date.ToString("dd/MM/yyy") + " a las " + date.ToString("HH:mm");
            }
        }

        public string MensajeRecibido
        {
            get
            {
                return reclamoOrSugerencia.Descripcion;
            }
        }

        public bool IsVisibleRespuesta
        {
            get
            {
                // True when the record arrived already answered, or after CommandEnviarRespuesta
                // succeeds and sets IsRespondido.
                return reclamoOrSugerencia.IsRespondido;
            }
        }

        public string FechaDeRespuesta
        {
            get
            {
                string Fecha = "";
                // RespondidoFecha is parsed only for answered records, so an unanswered record
                // yields "" instead of reaching DateTime.Parse.
                if (IsVisibleRespuesta)
                {
                    Fecha = DateTime.Parse(reclamoOrSugerencia.RespondidoFecha).ToString("dd/MM/yyyy");
                }
                return Fecha;
            }

        }

        public string HoraDeRespuesta
        {
            get
            {
                string Hora = "";
                if (IsVisibleRespuesta)
                {
                    // Uses a 24-hour clock, like the received-message time.
                    Hora = DateTime.Parse(reclamoOrSugerencia.RespondidoFecha).ToString("HH:mm");
                }
                return Hora;

            }
        }

        public string NombreDeQuienRespondio
        {
            get
            {
                // For example, RespondidoPor "Soporte" gives " Por (Soporte)".
                return " Por (" + reclamoOrSugerencia.RespondidoPor + ")";
            }
        }

        public string RespuestaEnviada
        {
            get
            {
                return reclamoOrSugerencia.Respuesta;
            }
        }

        public string SourceFotoPersona
        {
            get
            {
                // A null or empty photo source falls back to the placeholder image name.
                if (string.IsNullOrEmpty(reclamoOrSugerencia.SourceFotoPersona))
                {
                    return "sinFotoPerfil.png";
                }

                return reclamoOrSugerencia.SourceFotoPersona;
            }
        }

        public bool IsVisibleResponderMensaje
        {
            get
            {
                // Always the inverse of IsVisibleRespuesta, so either the reply form or the sent
                // reply is visible, never both.
                if (!reclamoOrSugerencia.IsRespondido) return true;
                return false;
            }
        }

        public string MensajeParaResponder
        {
            get
            {
                return _MensajeParaResponder;
            }
            set
            {
                // Also raises the counter and the send-enabled flag, because both are computed
                // from this text and would otherwise stay stale while the user types.
                this._MensajeParaResponder = value;
                RaisePropertyChanged("MensajeParaResponder");
                RaisePropertyChanged("IndicadorCaracteresUtilizados");
                RaisePropertyChanged("IsEnableEnviarRespuesta");
            }
        }

        public string IndicadorCaracteresUtilizados
        {
            get
            {
                // For example, a 42-character draft shows "42/500". DescartarAsync resets the
                // draft to "", not null, so Length stays readable.
                return this.MensajeParaResponder.Length + "/500";
            }
        }

        public bool IsEnableEnviarRespuesta
        {
            get
            {
                // Sending is enabled for 1 to 500 characters; an empty draft or one of 501
                // characters disables it.
                if (this.MensajeParaResponder.Length > 0 && this.MensajeParaResponder.Length <= 500)
                {
                    return true;
                }
                return false;
            }

        }

        public int AlturaEntryRespuesta
        {
            get
            {
                // 50 while the reply buttons are hidden, and 100 once HabilitarResponderAsync
                // shows them, so the entry grows when the user starts replying.
                if (!this.IsVisibleBloqueButtonsRespuesta)
                {
                    return 50;
                }
                return 100;
            }
        }
        public bool IsVisibleBloqueButtonsRespuesta
        {
            get
            {
                return this._IsVisibleBloqueButtonsRespuesta;
            }
            set
            {
                this._IsVisibleBloqueButtonsRespuesta = value;
                RaisePropertyChanged("IsVisibleBloqueButtonsRespuesta");
                //El cambio de valor en la propiedad puede cambiar la altura del entryRespueta
                RaisePropertyChanged("AlturaEntryRespuesta");
            }
        }


        public string TipoDeReclamo
        {
            get
            {
                // For example, TipoReclamoNombre "Queja" gives " (Queja)".
                return " (" + reclamoOrSugerencia.TipoReclamoNombre + ")";
            }
        }

        public string TipoDeReclamoColor
        {
            get
            {
                return reclamoOrSugerencia.TipoReclamoColor;
            }
        }

        public string AsuntoDelMensaje
        {
            get
            {
                return this.reclamoOrSugerencia.Asunto;
            }
        }

        public string AppName
        {
            get
            {
                return this.reclamoOrSugerencia.AppName;
            }
        }

        public string AppVersion
        {
            get
            {
                return "Versión " + this.reclamoOrSugerencia.AppVersion;
            }
        }

        public string DispositivoFabricante
        {
            get
            {
                return this.reclamoOrSugerencia.DispositivoManufacturer;
            }
        }

        public string DispositivoModelo
        {
            get
            {
                return this.reclamoOrSugerencia.DispositivoModel;
            }
        }

        public string SistemaOperativo
        {
            get
            {
                // For example, name "Android" and version "13" give "SO: Android 13".
                return "SO: " + this.reclamoOrSugerencia.SistemaOperativoNombre+" "+this.reclamoOrSugerencia.SistemaOperativoVersion;
            }
        }

        public bool IsVisibleInformacionExtra
        {
            get
            {
                return this._IsVisibleInformacionExtra;
            }
            set
            {
                this._IsVisibleInformacionExtra = value;
                RaisePropertyChanged("IsVisibleInformacionExtra");
                //La accion de visible informacion extra tambien modifica el texto del buttom
                RaisePropertyChanged("TextoMasOrMenos");
            }

        }

        public string TextoMasOrMenos
        {
            get
            {
                // "MÁS" while the extra details are hidden and "MENOS" while they are shown; the
                // IsVisibleInformacionExtra setter raises this property so the label follows the
                // toggle.
                if (!this.IsVisibleInformacionExtra)
                {
                    return "MÁS";
                }
                return "MENOS";
            }
        }


        public string Identificacion {
            get {
                return "Identificacion: "+this.reclamoOrSugerencia.Identificacion;
            }
        }


        public string TipoDePersona
        {
            get
            {
                return "Tipo de persona: " + this.reclamoOrSugerencia.TipoDePersona;
            }
        }

        public string TipoDeGenero
        {
            get
            {
                return "Genero: " + this.reclamoOrSugerencia.TipoDeGenero;
            }
        }

        public string DireccionFiscal
        {
            get
            {
                return "Dirección Fiscal: "+this.reclamoOrSugerencia.DireccionFiscal;
            }

        }

        public string NumeroDeTelefono
        {
            get
            {
                return "Teléfono: " + this.reclamoOrSugerencia.Telefono;
            }
        }

        public string DireccionDeCorreo
        {
            get
            {
                return "Email: " + this.reclamoOrSugerencia.Email;
            }
        }

        public string Pais
        {
            get
            {
                return "Pais: " + this.reclamoOrSugerencia.Pais;
            }
        }


        public string TextEnviarRespuesta
        {
            get
            {
                return this._TextEnviarRespuesta;
            }
            set
            {
                this._TextEnviarRespuesta = value;
                RaisePropertyChanged("TextEnviarRespuesta");
            }

        }

        public bool IsVisibleCalificacionDelCliente
        {
            get
            {
                // A TipoDeCalificacionId of zero or less means the record has no rating, so the
                // rating block is hidden.
                if (reclamoOrSugerencia.TipoDeCalificacionId <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        public string TipoDeCalificacionNombre
        {
            get
            {
                // A null rating name becomes "", so the binding receives an empty string rather
                // than null.
                if (!string.IsNullOrEmpty(this.reclamoOrSugerencia.TipoDeCalificacionNombre))
                {
                    return this.reclamoOrSugerencia.TipoDeCalificacionNombre;
                }
                return "";
            }
        }

        public int TipoDeCalificacionPuntaje
        {
            get
            {
                return this.reclamoOrSugerencia.TipoDeCalificacionPuntaje;
            }
        }

        public string TipoDeCalificacionColor
        {
            get
            {
                if (!string.IsNullOrEmpty(this.reclamoOrSugerencia.TipoDeCalificacionColor))
                {
                    return this.reclamoOrSugerencia.TipoDeCalificacionColor;
                }
                // Falls back to "Black" when the record stores no rating color, as for unrated
                // records.
                return "Black";
            }
        }
        #endregion


        #region Commands

        public ICommand CommandMostrarOrOcultarInformacionExtra
        {
            get
            {
                // Each read of this property builds a new DelegateCommand around the same method;
                // the command itself holds no state.
                return new DelegateCommand(async () => {
                    await this.MostrarOrOcultarInformacionExtraAsync();
                });
            }
        }

        private async Task MostrarOrOcultarInformacionExtraAsync()
        {
            // Flips the flag, and its setter also refreshes TextoMasOrMenos. Nothing is awaited,
            // so the method finishes synchronously.
            this.IsVisibleInformacionExtra = !this.IsVisibleInformacionExtra;
        }

        public ICommand CommandHabilitarResponder
        {
            get
            {
                return new DelegateCommand(async () => {
                    await this.HabilitarResponderAsync();
                });
            }
        }

        public async Task HabilitarResponderAsync()
        {
            // Shows the reply buttons; the setter also raises AlturaEntryRespuesta, so the entry
            // grows to 100.
            this.IsVisibleBloqueButtonsRespuesta = true;
        }

        public ICommand CommandDescartar
        {
            get
            {
                return new DelegateCommand(async () => {
                    await this.DescartarAsync();
                });
            }
        }

        private async Task DescartarAsync()
        {
            // Hides the buttons and clears the draft. Clearing through the setter resets the
            // counter to "0/500" and disables sending.
            this.IsVisibleBloqueButtonsRespuesta = false;
            this.MensajeParaResponder = "";
        }

        public ICommand CommandEnviarRespuesta
        {
            get
            {
                return new DelegateCommand(async () => {
                    await this.CommandEnviarRespuestaAsync();
                });
            }
        }

        /// <summary>
        /// Does nothing unless the user answers "Si". The label reads "Enviando..." during the
        /// request and changes again only on failure, to "Reintentar Enviar". A non-200 status, an
        /// unsuccessful result and an exception all take that path.
        /// </summary>
        private async Task CommandEnviarRespuestaAsync()
        {
            //Antes de enviar la respuesta, se solicita la confirmación del usuario
            if (await App.Current.MainPage.DisplayAlert("Confirmar enviar respuesta ", "Presione Si para confirmar y proceder a enviar la respuesta al cliente", "Si", "No"))
            {
                this.TextEnviarRespuesta = "Enviando...";
                bool is_operacion_exitosa = false;
                try
                {
                    // The posted JSON carries the session token, the company id, the record id and
                    // the draft text. Both ids are sent as strings.
                    WebService webService = new WebService("console/enviarRespuestaDeReclamoOrSugerencia.php");
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("ReclamoOrSugerenciaId", reclamoOrSugerencia.ReclamoOrSugerenciaId.ToString());
                    webService.AddParametroJson("Respuesta", this.MensajeParaResponder);
                    await webService.SendPostJsonAsync();
                    // A non-200 status skips parsing and leaves is_operacion_exitosa false.
                    if (webService.StatusCodeIs200())
                    {
                        ResultadoWebService resultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        if (resultadoWebService.IsOperacionExitosa)
                        {
                            //Modificamos el estado del reclamoOrSugerencia seleccionado
                            this.reclamoOrSugerencia.IsRespondido = true;
                            // Both visibility flags are derived from IsRespondido, so raising them
                            // swaps the reply form for the answered view.
                            RaisePropertyChanged("IsVisibleResponderMensaje");
                            RaisePropertyChanged("IsVisibleRespuesta");

                            //Establecemos el responsable
                            this.reclamoOrSugerencia.RespondidoPor = UserSesion.userSesion.Nombre;
                            RaisePropertyChanged("NombreDeQuienRespondio");

                            //Establecemos la fecha en la que fue respondido el mensaje
                            this.reclamoOrSugerencia.RespondidoFecha = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            // Both getters parse the local timestamp stored just above, in
                            // "yyyy-MM-dd HH:mm:ss" form, back into a date part and an "HH:mm"
                            // time.
                            RaisePropertyChanged("FechaDeRespuesta");
                            RaisePropertyChanged("HoraDeRespuesta");

                            //Establecemos la respuesta enviada
                            this.reclamoOrSugerencia.Respuesta = this.MensajeParaResponder;
                            // The draft is copied as the sent reply. The draft itself is not
                            // cleared.
                            RaisePropertyChanged("RespuestaEnviada");
                            
                            // Set only after every record field has been updated. An exception
                            // thrown earlier, including one from deserializing the response, goes
                            // to the catch and leaves this false.
                            is_operacion_exitosa = true;
                        }
                    }
                }
                catch (Exception e)
                {

                }
                // Reached after the catch as well, so every failed path ends with the retry label.
                if (!is_operacion_exitosa)
                {
                    this.TextEnviarRespuesta = "Reintentar Enviar";
                }

            }
        }

        #endregion

    }

}
