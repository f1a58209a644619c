/*
 * Runs a password-renewal screen. The page can be opened with an email already filled in. Tapping
 * the button shows a busy indicator and validates the address, both locally and against remote
 * checks. It then posts the email as JSON to the renewal endpoint and reports the result in alert
 * dialogs. Validation, the request and response handling run in sequence inside one async click
 * handler, and the button stays disabled until that sequence ends.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RenovarPasswordContent : ContentPage
    {
        /// <summary>
        /// The default empty email leaves the entry blank. The click handler is attached here, so
        /// each page instance has exactly one subscription.
        /// </summary>
        public RenovarPasswordContent(string email="")
        {
            InitializeComponent();
            textEmail.Text = email;
            buttonRenovarPassword.Clicked += ButtonRenovarPassword_Clicked;

        }

        private async void ButtonRenovarPassword_Clicked(object sender, System.EventArgs e)
        {
            // The indicator is shown before validation because validation itself awaits network
            // checks and dialogs.
            MostrarIndicador();

            if (await ValidateRenovarPassword())
            {
                WebService webService = new WebService("fenroza/renovarPassword.php");
                webService.AddParametroJson("Email", textEmail.Text);

                await webService.SendPostJsonAsync();
                // The final hide call after the outer if also covers the path where validation
                // fails. Calling it twice only resets the same flags.
                OcultarIndicador();
                if (webService.GetStatus() == 200)
                {
                    try
                    {
                        // Only a 200 status reaches parsing, and JSON that fails to parse lands in
                        // the catch below. A null result shows no dialog at all.
                        ResultadoWebService objRespuesta = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        if (objRespuesta != null)
                        {
                            if (objRespuesta.IsOperacionExitosa)
                            {
                                // The field is cleared only on success, so after a refusal the
                                // user can correct the address and resend.
                                Limpiar();
                                await DisplayAlert("Exito", objRespuesta.Mensaje, "Aceptar");
                            }
                            else
                            {
                                await DisplayAlert("Disculpa", objRespuesta.Mensaje, "Aceptar");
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
            OcultarIndicador();
        }


        private void Limpiar()
        {
            textEmail.Text = "";
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each with its own dialog: empty
        /// field, then connectivity, then whether the server knows the address.
        /// </summary>
        private async Task<bool> ValidateRenovarPassword()
        {
            bool hayError = false;

            if (String.IsNullOrEmpty(textEmail.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su dirección de correo con la cual se registro", "Aceptar");
                textEmail.Focus();
                hayError = true;
                return false;

            }

            if (await WebService.IsSinConexionAsync())
            {
                await DisplayAlert("Disculpa", "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.", "Aceptar");
                return false;
            }

            if (!await DatoYaRegistradoWebService.Email(textEmail.Text))
            {
                await DisplayAlert("Disculpa", "Dirección de correo no registrada", "Aceptar");
                textEmail.Focus();
                hayError = true;
                return false;
            }

            // This is reached only when every check passed, so it returns true.
            return !hayError;
        }

        private void OcultarIndicador()
        {
            loadingActivityIndicator.IsRunning = false;
            loadingActivityIndicator.IsVisible = false;
            buttonRenovarPassword.IsEnabled = true;
        }

        private void MostrarIndicador()
        {
            // Disabling the button while the indicator runs keeps repeated taps from starting
            // overlapping requests.
            loadingActivityIndicator.IsRunning = true;
            loadingActivityIndicator.IsVisible = true;
            buttonRenovarPassword.IsEnabled = false;
        }
    }
}
