/*
 * Lets the signed-in user change their password. A button click first runs local validation of the
 * three entry fields; only if that passes are the session token, current password and new password
 * posted as JSON. A 200 reply is parsed into a result that either succeeds or carries a refusal
 * message. On success the fields are cleared, the shared session object receives the new token
 * from the reply, and the page is popped.
 */
using System;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CambiarPasswordContent : ContentPage
    {
        public CambiarPasswordContent()
        {
            InitializeComponent();
            // The handler is attached after InitializeComponent because the button field is only
            // set once the XAML has loaded.
            buttonCambiarPassword.Clicked += ButtonCambiarPassword_Clicked;
        }

        private async void ButtonCambiarPassword_Clicked(object sender, EventArgs e)
        {
            // On false, validation has already shown its alert and focused the field, so nothing
            // more happens here.
            if (await ValidateCambiarPassword())
            {
                WebService webService = new WebService("fenroza/cambiarPassword.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("PasswordActual", textPasswordAtual.Text);
                webService.AddParametroJson("PasswordNuevo", textNuevoPassword.Text);
                // Any status other than 200 is reported below as a connection problem, whatever
                // the cause.
                await webService.SendPostJsonAsync();
                if (webService.GetStatus() == 200)
                {
                    try
                    {
                        // Parse errors land in the catch below. A body that deserializes to null
                        // shows no alert at all.
                        ResultadoCambioDePassword resultado = JsonConvert.DeserializeObject<ResultadoCambioDePassword>(webService.GetHttpRespuesta().Content);
                        if (resultado != null) // Se retorno un resultado
                        {
                            if (resultado.IsOperacionExitosa)
                            {
                                // Fields are cleared before the session token is replaced and the
                                // alert is shown.
                                Limpiar();
                                // Cambiar TokenSecurity
                                UserSesion.userSesion.TokenSecurity = resultado.ClienteTokenSecurityNuevo;
                                await DisplayAlert("Exito", resultado.Mensaje, "Aceptar");
                                // Navigation back waits until the user dismisses the success
                                // alert.
                                await Navigation.PopAsync();
                            }
                            else
                            {
                                await DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                            }
                        }
                    }
                    catch (Exception)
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
            textNuevoPassword.Text = "";
            textConfirmacionNuevoPassword.Text = "";
        }

        private async System.Threading.Tasks.Task<bool> ValidateCambiarPassword()
        {
            // Checks run in order: current, new, then confirmation. The first null or empty field
            // stops validation and receives focus.
            if (string.IsNullOrEmpty(textPasswordAtual.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su clave de acceso actual", "Aceptar");
                textPasswordAtual.Focus();
                return false;
            }
            
            if (string.IsNullOrEmpty(textNuevoPassword.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su nueva clave de acceso", "Aceptar");
                textNuevoPassword.Focus();
                return false;
            }
            
            if (string.IsNullOrEmpty(textConfirmacionNuevoPassword.Text))
            {
                await DisplayAlert("Disculpa", "Debe confirmar su nueva clave de acceso", "Aceptar");
                textConfirmacionNuevoPassword.Focus();
                return false;
            }

            string nuevoPassword = textNuevoPassword.Text;
            string confirmacion = textConfirmacionNuevoPassword.Text;
            
            // All three fields are known non-empty here. The comparison is ordinal and
            // case-sensitive, so "Abc" and "abc" differ. Whitespace-only values pass.
            if (!nuevoPassword.Equals(confirmacion))
            {
                await DisplayAlert("Disculpa", "La confirmación de la nueva clave de acceso es incorrecta", "Aceptar");
                textConfirmacionNuevoPassword.Focus();
                return false;
            }
            return true;
        }
    }
}
