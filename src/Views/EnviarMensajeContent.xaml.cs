/*
 * Collects a message type, subject and description from the user and posts them as JSON to the
 * `enviarReclamoOrSugerencia` web service. The constructor fills the type picker from
 * `ColeccionWebService` and wires the send button. On click, `ValidateEnviarMensaje` checks
 * connectivity and the three fields in turn. The server's reply is read as a
 * `ResultadoWebService`. On success, the page pops from navigation and the form is cleared. The
 * activity indicator and the button's enabled state are toggled around the whole exchange.
 */
using System;
using System.Threading.Tasks;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnviarMensajeContent : ContentPage
    {
        
        public EnviarMensajeContent()
        {
            InitializeComponent();
            // The load is not awaited, so the picker gets its items only when the web call
            // completes, which may be after the page is shown.
            LoadPickerItemsSources();
            buttonEnviarMensaje.Clicked += ButtonEnviarMensaje_Clicked;
        }

        private async void LoadPickerItemsSources()
        {
            tipoDeMensaje.ItemsSource = await new ColeccionWebService().GetListTiposDeRelcamosOrSugerencias();
            
        }

        private async void ButtonEnviarMensaje_Clicked(object sender, EventArgs e)
        {
            // Disabling the button here keeps a second tap from starting another send while this
            // one is still running.
            MostrarIndicador();
            
            if(await ValidateEnviarMensaje())
            {
                
                var webService = new WebService("fenroza/enviarReclamoOrSugerencia.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                // An unselected picker yields 0 here, but validation has already rejected that
                // case before this point.
                webService.AddParametroJson("TipoId", getTipoDeMensajeId().ToString());
                webService.AddParametroJson("Asunto", asunto.Text);
                webService.AddParametroJson("Descripcion", descripcion.Text);

                await webService.SendPostJsonAsync();
                
                OcultarIndicador();

                // Only an HTTP 200 reply is parsed. Any other status is reported as a connection
                // problem.
                if (webService.StatusCodeIs200())
                {
                    try
                    {
                        // A body that cannot be deserialized throws and is caught below, where the
                        // user gets a generic service-error alert.
                        ResultadoWebService resultado = Newtonsoft.Json.JsonConvert.DeserializeObject <ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        if (resultado.IsOperacionExitosa)
                        {
                            await Navigation.PopAsync();
                            await DisplayAlert("Exito", resultado.Mensaje, "Aceptar" );                             
                            Limpiar();

                        } else
                        {
                            // The server's own message is shown when it reports that the operation
                            // did not succeed.
                            await DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                        }

                    } catch (Exception ex)
                    {
                        await DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }

                } else
                {
                    await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }

            // Runs on every path, including failed validation, so the button is always re-enabled
            // when the handler finishes.
            OcultarIndicador();
        }

        /// <summary>
        /// Returns `object` because callers only need its `ToString()` for the JSON parameter.
        /// </summary>
        private object getTipoDeMensajeId()
        {
            if(tipoDeMensaje.SelectedIndex == -1)
            {
                return 0;
            }

            return ((TipoDeReclamoOrSugerencia) tipoDeMensaje.SelectedItem).Id;
        }

        private void OcultarIndicador()
        {
            loadingActivityIndicator.IsRunning = false;
            loadingActivityIndicator.IsVisible = false;
            buttonEnviarMensaje.IsEnabled = true;
        }

        private void MostrarIndicador()
        { 
            loadingActivityIndicator.IsRunning = true;
            loadingActivityIndicator.IsVisible = true;
            buttonEnviarMensaje.IsEnabled = false;
        }

        private void Limpiar()
        {
            tipoDeMensaje.SelectedIndex = -1;
            asunto.Text = "";
            descripcion.Text = "";
        }

        /// <summary>
        /// Checks run in a fixed order: connectivity, then type, subject and description. The first
        /// failure shows an alert, focuses that field when it is a form field, and returns `false`.
        /// </summary>
        private async Task<bool> ValidateEnviarMensaje()
        {
            bool sinConexion = await WebService.IsSinConexionAsync();
            if (sinConexion)
            {
                await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                return false;
            }
            if (tipoDeMensaje.SelectedIndex == -1)
            {
                await DisplayAlert("Disculpa", "Debes seleccionar un tipo de mensaje", "Aceptar");
                tipoDeMensaje.Focus();
                return false;

            }
            // `IsNullOrEmpty` accepts whitespace, so a subject of "   " passes this check.
            if (string.IsNullOrEmpty(asunto.Text))
            {
                await DisplayAlert("Disculpa", "Debe indicar un asunto para el mensaje que deseas enviar", "Aceptar");
                asunto.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(descripcion.Text))
            {
                await DisplayAlert("Disculpa", "Es neceario que ingreses la descripción del mensaje que nos deseas enviar", "Aceptar");
                descripcion.Focus();
                return false;
            }

            return true;
        }
    }
}
