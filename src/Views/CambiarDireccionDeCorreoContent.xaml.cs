/*
 * Asks a web service to change the signed-in user's email address. Clicking the button first runs
 * the validation method, which checks the entries in a fixed order and stops at the first failure
 * with an alert and focus on that entry. Only when validation returns true does the handler post
 * the session token, current password and new address as JSON, then read the reply as a
 * ResultadoWebService. Success clears the entries, shows the service's message and pops the page,
 * while any other outcome keeps the user on the page.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CambiarDireccionDeCorreoContent : ContentPage
    {
        public CambiarDireccionDeCorreoContent()
        {
            InitializeComponent();

            // Each click runs the whole handler, so each press starts its own validation and
            // request.
            buttonCambiarCorreo.Clicked += ButtonCambiarCorreo_Clicked;
        }

        private async void ButtonCambiarCorreo_Clicked(object sender, EventArgs e)
        {
            // A false result means the validation method has already shown its alert, so the
            // handler does nothing further.
            var response = await ValidateCambiarPassword();

            if (response)
            {
                WebService webService
                    = new WebService("fenroza/solicitarCambioDeCorreo.php");

                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                webService.AddParametroJson("PasswordActual", textPasswordAtual.Text);
                webService.AddParametroJson("DireccionDeCorreoNueva", textNuevaDireccionDeCorreo.Text);

                await webService.SendPostJsonAsync();

                // Any status other than 200 is reported as a connection problem, whatever the
                // reply body holds.
                if (webService.GetStatus() == 200)
                {
                    try
                    {
                        // The try block also covers the alerts and PopAsync below. An exception
                        // from any of them, or from malformed JSON, ends in the generic
                        // service-error alert. A null result shows no alert at all.
                        ResultadoWebService result
                            = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);

                        if (result != null)
                        {
                            if (result.IsOperacionExitosa)
                            {
                                // The form is cleared and the page shows the success message
                                // before leaving, so the password does not stay in the entry.
                                Limpiar();

                                await DisplayAlert("Exito", result.Mensaje, "Aceptar");

                                await Navigation.PopAsync();

                                return;
                            }

                            // On an unsuccessful operation the alert text comes from the service
                            // reply itself.
                            await DisplayAlert("Disculpa", result.Mensaje, "Aceptar");
                        }
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }

                else
                {
                    await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                }
            }
        }

        private void Limpiar()
        {
            textPasswordAtual.Text = "";
            textNuevaDireccionDeCorreo.Text = "";
            textConfirmacionNuevaDireccionDeCorreo.Text = "";
        }

        private async System.Threading.Tasks.Task<bool> ValidateCambiarPassword()
        {
            if (string.IsNullOrEmpty(textPasswordAtual.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su clave de acceso actual", "Aceptar");
                textPasswordAtual.Focus();

                return false;
            }

            if (string.IsNullOrEmpty(textNuevaDireccionDeCorreo.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su nueva dirección de correo", "Aceptar");
                textNuevaDireccionDeCorreo.Focus();

                return false;
            }

            // The connectivity check runs only after the local emptiness checks pass. It also runs
            // before the registration lookup, which needs the network.
            var response = await WebService.IsSinConexionAsync();

            if (response)
            {
                await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");

                return false;
            }

            // True means the new address is already registered, which blocks the change.
            response = await DatoYaRegistradoWebService.Email(textNuevaDireccionDeCorreo.Text);

            if (response)
            {
                await DisplayAlert("Disculpa", "La nueva dirección de correo ya se encuentra registrada", "Aceptar");
                textNuevaDireccionDeCorreo.Focus();

                return false;
            }

            if (string.IsNullOrEmpty(textConfirmacionNuevaDireccionDeCorreo.Text))
            {
                await DisplayAlert("Disculpa", "Debe confirmar su nueva dirección de correo", "Aceptar");
                textConfirmacionNuevaDireccionDeCorreo.Focus();

                return false;
            }

            string direccionDeCorreo = textNuevaDireccionDeCorreo.Text;
            string confirmacionDeCorreo = textConfirmacionNuevaDireccionDeCorreo.Text;

            if (!direccionDeCorreo.Equals(confirmacionDeCorreo))
            {
                await DisplayAlert("Disculpa", "La confirmación de su nueva dirección de correo es incorrecta", "Aceptar");
                textConfirmacionNuevaDireccionDeCorreo.Focus();

                return false;
            }

            return true;
        }
    }
}
