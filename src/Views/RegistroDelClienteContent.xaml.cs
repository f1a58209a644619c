/*
 * Registers a new client or edits an existing one. The constructor that is used picks the mode:
 * with no arguments the form is empty, and with a Cliente the form is prefilled and the
 * type-of-person, identification and email fields are locked. Tapping the button shows a busy
 * indicator and runs ValidateRegistrar, which stops at the first failing check. It then posts
 * every field as JSON to the same registration endpoint in both modes and reads a
 * ResultadoWebService from the response. The cliente field and the IsEnabled state of the
 * identification and email entries are the shared state that decides which checks run, whether the
 * session token is sent, and what happens after success.
 */
using Fenroza.Helpers;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroDelClienteContent : ContentPage
    {
        /// <summary>
        /// Null means registration mode and non-null means edit mode. It decides picker
        /// preselection, whether the session token is sent, and what happens after a successful
        /// save.
        /// </summary>
        Cliente cliente;
        public DashBoardMasterDetail Master;

        /// <summary>
        /// Constructor for registration mode. Every field starts empty and enabled, so all
        /// validations, including the duplicate checks against the service, will run.
        /// </summary>
        public RegistroDelClienteContent()
        { 
            InitializeComponent();
            this.cliente = null;
            // Runs after InitializeComponent because it assigns ItemsSource on the XAML controls.
            // Because cliente is null here, the preselection step inside it does nothing.
            LoadPickerItemsSources();
            this.buttonRegistrar.Clicked += ButtonRegistrar_Clicked;

            if(UserSesion.userSesion != null && !UserSesion.userSesion.IsInvitado)
            {
                this.Title = "Registrar cuenta Fenroza";
            }
            else
            {
                this.Title = "Registrar cuenta Fenroza";
            }
        }

        /// <summary>
        /// Constructor for edit mode. It fills the form from the given client and locks the fields
        /// that identify the account.
        /// </summary>
        public RegistroDelClienteContent(Cliente cliente)
        { 
            InitializeComponent();
            // Assigned before LoadPickerItemsSources so that CargarValuesPickerItemsDelCliente can
            // find the client and preselect its country, type of person, gender and month.
            this.cliente = cliente;
            LoadPickerItemsSources();
            this.buttonRegistrar.Clicked += ButtonRegistrar_Clicked;
            
            this.Title = "Editar cuenta Fenroza"; 
            this.labelTitulo.Text = this.Title;
            this.buttonRegistrar.Text = "Guardar cambios";
            this.textIdentificacion.Text = this.cliente.Identificacion;
            this.textNombreOrRazonSocial.Text = this.cliente.NombreOrRazonSocial;
            this.textDireccionFiscal.Text = this.cliente.DireccionFiscal;
            // Day and year go straight into text entries. The month is a picker, so it is selected
            // later by matching Mes.Numero.
            this.fechaDeNacimientoDia.Text = this.cliente.GetDiaDeFechaDeNacimiento();
            this.fechaDeNacimientoYear.Text = this.cliente.GetYearDeFechaDeNacimiento();
            this.textNumeroDeTelefono.Text = this.cliente.Telefono;
            this.textCorreoElectronico.Text = this.cliente.Email;

            // ValidateRegistrar skips the identification and email checks when these entries are
            // disabled. An edit therefore never tests the client's own identification or email
            // against the duplicate-registration service.
            this.tipoPersona.IsEnabled = false;
            this.tipoPersona.BackgroundColor = Color.Gray;
            this.tipoPersona.TextColor = Color.White;

            this.textIdentificacion.IsEnabled = false;
            this.textIdentificacion.BackgroundColor = Color.Gray;
            this.textIdentificacion.TextColor = Color.White;

            this.textCorreoElectronico.IsEnabled = false;
            this.textCorreoElectronico.BackgroundColor = Color.Gray;
            this.textCorreoElectronico.TextColor = Color.White;

            // Its empty and mismatch checks are also gated on textCorreoElectronico.IsEnabled, so
            // hiding it does not block saving in edit mode.
            this.textCorreoElectronicoConfirmacion.IsVisible = false;
            
        }

        /// <summary>
        /// Fills the pickers one after another from ColeccionWebService and the Meses collection,
        /// then preselects the client's values. The order matters because the preselection step
        /// walks these ItemsSource collections.
        /// </summary>
        async void LoadPickerItemsSources()
        {
            this.pais.ItemsSource = new ColeccionWebService().GetListPaises();
            this.tipoPersona.ItemsSource = new ColeccionWebService().GetListTiposDePersonas(1);
            this.tipoGenero.ItemsSource = new ColeccionWebService().GetListTiposDeGeneros();
            this.fechaDeNacimientoMes.ItemsSource = new Meses();

            CargarValuesPickerItemsDelCliente();
        }

        /// <summary>
        /// For each picker it walks the items, counting a position until an item's Id matches the
        /// client's value, then sets SelectedIndex to that position. For example, if the client's
        /// PaisId belongs to the third country, index 2 is selected. If nothing matches, the
        /// selection is left unchanged.
        /// </summary>
        private void CargarValuesPickerItemsDelCliente()
        {
            if(cliente != null)
            {
                int index = 0;
                foreach (Pais pais in this.pais.ItemsSource)
                {
                    var paisId = pais.Id;
                    if (paisId.Equals(cliente.PaisId))
                    {
                        this.pais.SelectedIndex = index;
                        break;
                    }
                    index += 1;
                }

                index = 0;
                foreach (TipoPersona tipoPersona in this.tipoPersona.ItemsSource)
                {
                    var tipoPersonaId = tipoPersona.Id;
                    if (tipoPersonaId.Equals(cliente.TipoPersonaId))
                    {
                        this.tipoPersona.SelectedIndex = index;
                        break;
                    }
                    index += 1;
                }

                index = 0;
                foreach (TipoGenero tipoGenero in this.tipoGenero.ItemsSource)
                {
                    var tipoGeneroId = tipoGenero.Id;
                    if (tipoGeneroId.Equals(cliente.GeneroId))
                    {
                        this.tipoGenero.SelectedIndex = index;
                        break;
                    }
                    index += 1;
                }

                index = 0;
                // The client's birth month is compared against each Mes.Numero in the same way as
                // the other pickers.
                foreach (Mes mes in this.fechaDeNacimientoMes.ItemsSource)
                {
                    var meses = cliente.GetMesDeFechaDeNacimiento();
                    if (mes.Numero.Equals(meses))
                    {
                        this.fechaDeNacimientoMes.SelectedIndex = index;
                        break;
                    }
                    index += 1;
                }
            }
        }

        /// <summary>
        /// Handles both registering and saving changes. Nothing is sent unless every check in
        /// ValidateRegistrar passes.
        /// </summary>
        async void ButtonRegistrar_Clicked(object sender, EventArgs e)
        {
            // Disables the button while the awaits run, so the form cannot be submitted a second
            // time during validation or sending.
            MostrarIndicador();
            if (await ValidateRegistrar())
            {
                //ya fue validado por lo tanto supuestamente no deberia tener problemas en convertirse o en otros parametros a enviar
                WebService webService = new WebService("fenroza/registrarse.php");
                // Only edit mode adds the session token. Registration and edits otherwise send the
                // same parameters to the same endpoint.
                if(this.cliente != null)
                {
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                }
                webService.AddParametroJson("PaisId", this.getPaisId().ToString());
                webService.AddParametroJson("TipoPersonaId", this.getTipoPersonaId().ToString());
                webService.AddParametroJson("Identificacion", this.getIdentificacion());
                webService.AddParametroJson("NombreOrRazonSocial", this.getNombreOrRazonSocial());
                webService.AddParametroJson("DireccionFiscal", this.getDireccionFiscal());
                // The date is sent in fixed ISO form. For example, a birth date of 5 March 1990 is
                // sent as "1990-03-05".
                webService.AddParametroJson("FechaDeNacimiento", this.getFechaDeNacimiento().ToString("yyyy-MM-dd"));
                webService.AddParametroJson("GeneroId", this.getGeneroId().ToString());
                webService.AddParametroJson("Telefono", this.getTelefono());
                webService.AddParametroJson("Email", this.getEmail());
                await webService.SendPostJsonAsync();
                OcultarIndicador();

                // Any status other than 200 is reported as a connection problem. The body is only
                // parsed on a 200.
                if (webService.StatusCodeIs200())
                {
                    try
                    {
                        ResultadoWebService resultadoWebService = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        if (resultadoWebService.IsOperacionExitosa)
                        {
                            if (this.cliente != null)
                            {
                                // After a successful edit, the client name held by
                                // TiendaOnlineViewModel is updated to the new value before going
                                // back.
                                ViewModels.TiendaOnlineViewModel.Current.NombreDelCliente = this.getNombreOrRazonSocial();
                                base.SendBackButtonPressed();
                            }
                            else
                            {
                                // After a successful registration the page navigates back and then
                                // clears its entries.
                                base.SendBackButtonPressed();
                                Limpiar();
                            }

                        }
                        else
                        {
                            // When the service reports a failed operation, its own message is
                            // shown to the user.
                            await DisplayAlert("Disculpa", resultadoWebService.Mensaje, "Aceptar");
                        }
                    }
                    catch (Exception exception)
                    {
                        //aqui llego por que el codigo estatus es 200 OK, pero el cuerpo que se me devolvio no es un RespuestaWebService
                        await DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                else
                {
                    await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }
            // Also reached when validation fails, so the button is re-enabled on every path.
            OcultarIndicador();
        }

        /// <summary>
        /// Reverses MostrarIndicador: it hides the spinner and re-enables the submit button.
        /// </summary>
        void OcultarIndicador()
        {
            this.loadingActivityIndicator.IsRunning = false;
            this.loadingActivityIndicator.IsVisible = false;
            this.buttonRegistrar.IsEnabled = true;
        }

        void MostrarIndicador()
        {
            this.loadingActivityIndicator.IsRunning = true;
            this.loadingActivityIndicator.IsVisible = true;
            this.buttonRegistrar.IsEnabled = false;
        }

        /// <summary>
        /// Clears every text entry and the month picker. The country, type-of-person and gender
        /// pickers keep their current selection.
        /// </summary>
        void Limpiar()
        {
            this.textIdentificacion.Text = "";
            this.textNombreOrRazonSocial.Text = "";
            this.textDireccionFiscal.Text = "";
            this.textNumeroDeTelefono.Text = "";
            this.textCorreoElectronico.Text = "";
            this.textCorreoElectronicoConfirmacion.Text = "";
            this.fechaDeNacimientoDia.Text = "";
            this.fechaDeNacimientoYear.Text = "";
            this.fechaDeNacimientoMes.SelectedIndex = -1;
        }

        /// <summary>
        /// The checks run in a fixed order. The first one that fails shows an alert, moves focus to
        /// the offending control and returns false. Three of the checks call out over the network:
        /// connectivity first, then the identification duplicate check, and later the email
        /// duplicate check. The identification is therefore checked before the email.
        /// </summary>
        async Task<bool> ValidateRegistrar()
        {
            if (await WebService.IsSinConexionAsync())
            {
                await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                return false;
            }
            if (this.pais.SelectedIndex == -1)
            {
                await DisplayAlert("Disculpa", "Debe seleccionar un pais", "Aceptar");
                this.pais.Focus();
                return false;
            }

            if (this.tipoPersona.SelectedIndex == -1)
            {
                await DisplayAlert("Disculpa", "Debe seleccionar un tipo de persona", "Aceptar");
                this.tipoPersona.Focus();
                return false;
            }

            if (this.textIdentificacion.IsEnabled && String.IsNullOrEmpty(this.textIdentificacion.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su número de cédula/rif", "Aceptar");
                this.textIdentificacion.Focus();
                return false;
            }

            //verificar que el correo y la cedula no esten registrados en el sistema, se da importancia primero a la cedula y luego al correo
            if (this.textIdentificacion.IsEnabled && await DatoYaRegistradoWebService.Identificacion(this.getTipoPersonaId(), this.getIdentificacion()))
            {
                await DisplayAlert("Disculpa", "El número de cédula o rif ya se encuentra registrado en el sistema", "Aceptar");
                this.textIdentificacion.Focus();
                return false;
            }

            if (String.IsNullOrEmpty(this.textNombreOrRazonSocial.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su nombre", "Aceptar");
                this.textNombreOrRazonSocial.Focus();
                return false;
            }

            if (String.IsNullOrEmpty(this.textDireccionFiscal.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su dirección fiscal", "Aceptar");
                this.textDireccionFiscal.Focus();
                return false;
            }

            DateTime fechaDeNacimiento;
            // The date is built as "year-month-day" and parsed. For example, year "1990", month
            // Numero 3 and day "5" give "1990-3-5". An impossible date such as day 31 in month 2
            // fails to parse. The null test comes first and short-circuits, so the cast to Mes
            // never runs on an empty selection.
            if (this.fechaDeNacimientoMes.SelectedItem == null || !DateTime.TryParse(this.fechaDeNacimientoYear.Text + "-" + ((Mes)this.fechaDeNacimientoMes.SelectedItem).Numero + "-" + this.fechaDeNacimientoDia.Text, out fechaDeNacimiento))
            {
                await DisplayAlert("Disculpa", "Debe ingresar una fecha de nacimiento válida", "Aceptar");
                this.fechaDeNacimientoDia.Focus();
                return false;
            }

            if (this.tipoGenero.SelectedIndex == -1)
            {
                await DisplayAlert("Disculpa", "Debe seleccionar su tipo de genero", "Aceptar");
                this.tipoGenero.Focus();
                return false;
            }

            if (String.IsNullOrEmpty(this.textNumeroDeTelefono.Text))
            {
                await DisplayAlert("Disculpa", "Debe indicarnos un número telefonico", "Aceptar");
                this.textNumeroDeTelefono.Focus();
                return false;
            }

            if (this.textCorreoElectronico.IsEnabled && String.IsNullOrEmpty(this.textCorreoElectronico.Text))
            {
                await DisplayAlert("Disculpa", "Debe indicarnos una dirección de correo", "Aceptar");
                this.textCorreoElectronico.Focus();
                return false;
            }

            if (this.textCorreoElectronico.IsEnabled && await DatoYaRegistradoWebService.Email(this.textCorreoElectronico.Text))
            {
                await DisplayAlert("Disculpa", "Dirección de correo ya registrada", "Aceptar");
                this.textCorreoElectronico.Focus();
                return false;
            }

            if (this.textCorreoElectronico.IsEnabled && String.IsNullOrEmpty(this.textCorreoElectronicoConfirmacion.Text))
            {
                await DisplayAlert("Disculpa", "Debe confirmar su dirección de correo", "Aceptar");
                this.textCorreoElectronicoConfirmacion.Focus();
                return false;
            }

            // string.Equals is an exact, case-sensitive comparison, so the confirmation must match
            // character for character.
            if (this.textCorreoElectronico.IsEnabled && !this.textCorreoElectronico.Text.Equals(this.textCorreoElectronicoConfirmacion.Text))
            {
                await DisplayAlert("Disculpa", "La confirmación de su correo no es igual, Por favor verifique", "Aceptar");
                this.textCorreoElectronicoConfirmacion.Focus();
                return false;
            }

            return true;
        }

        internal string getDireccionFiscal()
        {
            return this.textDireccionFiscal.Text;
        }

        /// <summary>
        /// Rebuilds the same string that validation parsed, but calls DateTime.Parse, which throws
        /// on bad input. That is why it is only called after ValidateRegistrar has returned true.
        /// </summary>
        internal DateTime getFechaDeNacimiento()
        {
            Mes mes = (Mes)this.fechaDeNacimientoMes.SelectedItem;
            return DateTime.Parse(this.fechaDeNacimientoYear.Text + "-" + mes.Numero + "-" + this.fechaDeNacimientoDia.Text);
        }

        internal string getEmail()
        {
            return this.textCorreoElectronico.Text;
        }

        /// <summary>
        /// Returns the fiscal address text.
        /// </summary>
        internal string getDireccionDeEnvioPredeterminada()
        {
            return this.textDireccionFiscal.Text;
        }

        /// <summary>
        /// Returns the selected gender's Id. It is only called after validation has required a
        /// selection in both the type-of-person picker and the gender picker.
        /// </summary>
        internal int getGeneroId()
        {
            if (this.tipoPersona.SelectedIndex == -1)
            {
                return 0;
            }
            else
            {
                return ((TipoGenero)this.tipoGenero.SelectedItem).Id;
            }
        }

        internal string getTelefono()
        {
            return this.textNumeroDeTelefono.Text;
        }

        internal string getNombreOrRazonSocial()
        {
            return this.textNombreOrRazonSocial.Text;
        }

        internal string getIdentificacion()
        {
            return this.textIdentificacion.Text;
        }

        /// <summary>
        /// Returns 0 when nothing is selected, instead of casting a null SelectedItem.
        /// </summary>
        internal int getTipoPersonaId()
        {
            if (this.tipoPersona.SelectedIndex == -1)
            {
                return 0;
            }
            else
            {
                return ((TipoPersona)this.tipoPersona.SelectedItem).Id;
            }
        }

        /// <summary>
        /// Returns 0 when no country is selected. The submit path only calls it after validation
        /// has required a country.
        /// </summary>
        internal int getPaisId()
        {
            if (this.pais.SelectedIndex == -1)
            {
                return 0;
            }
            else
            {
                return ((Pais)this.pais.SelectedItem).Id;
            }
        }

        
    }
}
