/*
 * A login popup that checks the email and password fields and posts them as JSON to an
 * authentication web service. On success it saves the credentials, sets up the session, refreshes
 * permissions and the store views, and then closes. When the server reports an unverified email,
 * it offers to ask a second service for a new verification link. The register and renew-password
 * actions close the popup and then call the page beneath it, which must be a MenuDelUsuarioPage.
 * MostrarIndicador and OcultarIndicador show or hide the spinner and disable or enable the login
 * button while a request is pending.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Fenroza.Helpers;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Model;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresarContent : PopupPage
    {
        /// <summary>
        /// A non-empty email_precargado fills the username field; the default empty string leaves
        /// it blank.
        /// </summary>
        public IngresarContent(string email_precargado = "")
        {
            InitializeComponent();

            // The current session ends every time this popup is built, so it stays logged out if
            // the user dismisses the popup without signing in.
            UserSesion.Logout();

            buttonAcceder.Clicked += ButtonAcceder_Clicked;
            buttonRegistrarse.Clicked += ButtonRegistrarse_Clicked;

            if (!string.IsNullOrEmpty(email_precargado))
            {
                textUsername.Text = email_precargado;
            }

            TapGestureRecognizer tapGestureRecognizerRenovarPassword = new TapGestureRecognizer();
            tapGestureRecognizerRenovarPassword.Tapped += (s, e) => {
                OnRenovarPasswordClicked();
            };
            labelRenovarPassword.GestureRecognizers.Add(tapGestureRecognizerRenovarPassword);
        }

        /// <summary>
        /// Closes this popup; the user menu page under it opens the password-recovery screen.
        /// </summary>
        private async void OnRenovarPasswordClicked()
        {
            // Popping first makes Shell.Current.CurrentPage the page underneath; if that page is
            // not a MenuDelUsuarioPage, the cast yields null and the call throws.
            await PopupNavigation.Instance.PopAsync(animate: true);
            (Shell.Current.CurrentPage as MenuDelUsuarioPage).OpenPageRenovarPassword();
        }

        private async void ButtonRegistrarse_Clicked(object sender, EventArgs e)
        {
            // Like the password label, this closes the popup and lets the user menu page open the form.
            await PopupNavigation.Instance.PopAsync(true);
            (Shell.Current.CurrentPage as MenuDelUsuarioPage).OpenPageRegistrarCliente();
        }

        /// <summary>
        /// Email is checked before password. Each failure shows an alert, focuses the empty field
        /// and returns before any request. Only null or empty text is rejected, so a
        /// whitespace-only value is sent.
        /// </summary>
        private async void ButtonAcceder_Clicked(object sender, EventArgs e)
        {
            //Validaciones de campos
            if (string.IsNullOrEmpty(textUsername.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su dirección de correo", "Aceptar");
                textUsername.Focus();
                return;
            }

            if (string.IsNullOrEmpty(textPasword.Text))
            {
                await DisplayAlert("Disculpa", "Debe ingresar su clave de acceso", "Aceptar");
                textPasword.Focus();
                return;
            }

            //Logica de Verificacion
            MostrarIndicador();
            // The path is relative; WebService supplies the base address.
            WebService webServiceLogin = new WebService("fenroza/autentificarse.php");
            webServiceLogin.AddParametroJson("Username", textUsername.Text);
            webServiceLogin.AddParametroJson("Password", textPasword.Text);

            await webServiceLogin.SendPostJsonAsync();

            // Any non-200 status, including a failed connection, goes to the else branch at the
            // end, which shows the no-connection message.
            if (webServiceLogin.StatusCodeIs200())
            {
                try
                {
                    //obtiene los datos de la sesion
                    UserSesion userSesion = JsonConvert.DeserializeObject<UserSesion>(webServiceLogin.GetHttpRespuesta().Content);

                    // If the body is not valid JSON or deserializes to null, the exception lands
                    // in the outer catch below.
                    if (userSesion.IsOperacionExitosa)
                    {


                        //Guarda Los datos de acceso so que posteriormente los pueda usar.
                        UserSesion.SaveUsernameAndPassword(textUsername.Text, textPasword.Text);

                        // Order matters here: the session is set first, then permissions are
                        // refreshed on the static UserSesion.userSesion, then the store view model
                        // updates its session-dependent views with false.
                        await UserSesion.EstablecerSesion(userSesion);
                        await UserSesion.userSesion.ActualizarPermisosAsync();

                        await TiendaOnlineViewModel.Current.ActualizarVistasRelacionadasConSesion(false);

                        //Limpiamos los controles de la pantalla
                        textUsername.Text = string.Empty;
                        textPasword.Text = string.Empty;

                        // The success path never calls OcultarIndicador; the popup closes with the
                        // spinner still running and the button disabled.
                        await PopupNavigation.Instance.PopAsync(animate: true);
                    }
                    else
                    {
                        // The spinner is hidden before the server message so the form is usable
                        // again after the alert.
                        OcultarIndicador();
                        await DisplayAlert("Disculpa", userSesion.Mensaje, "Aceptar");

                        //El problema es que su correo no fue verificado, debe de presentarse la pregnta de si desea que se le reenvie un correo con la confirmacion
                        if (!userSesion.IsCorreoVerificado)
                        {
                            // DisplayAlert with two buttons returns true only when "SI" is
                            // pressed; "No" ends the handler with nothing sent.
                            if (await DisplayAlert("¿Quiere que le enviemos un nuevo link?",
                                "Si lo desea presione Si para enviarle un nuevo link a su correo, de lo contrario presione No",
                                "SI",
                                "No"
                                ))
                            {
                                MostrarIndicador();

                                // The login request object is replaced; the email sent is whatever
                                // is in the username field.
                                webServiceLogin = new WebService("fenroza/enviarNuevoCodigoDeValidacionDeCorreo.php");
                                webServiceLogin.AddParametroJson("Email", textUsername.Text);
                                await webServiceLogin.SendPostJsonAsync();
                                // The spinner is hidden before the status check, so every outcome
                                // below leaves the login button enabled.
                                OcultarIndicador();
                                if (webServiceLogin.StatusCodeIs200())
                                {
                                    // This inner try covers only reading the resend response; its
                                    // failure shows the same generic message as the outer catch.
                                    try
                                    {
                                        ResultadoWebService resultadoEnvioNuevoCorreo =
                                            JsonConvert.DeserializeObject<ResultadoWebService>(
                                                webServiceLogin.GetHttpRespuesta().Content);

                                        if (resultadoEnvioNuevoCorreo.IsOperacionExitosa)
                                        {
                                            await DisplayAlert("Exito", resultadoEnvioNuevoCorreo.Mensaje, "Aceptar");
                                        }
                                        else
                                        {
                                            await DisplayAlert("Disculpa", resultadoEnvioNuevoCorreo.Mensaje, "Aceptar");
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        await DisplayAlert("Disculpa",
                                            "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.",
                                            "Aceptar");
                                    }
                                }
                                else
                                {
                                    await DisplayAlert("Disculpa",
                                        "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.",
                                        "Aceptar");
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // This also catches exceptions from the session, permission and view updates
                    // after a successful login, leaving the popup open with fields still filled.
                    OcultarIndicador();
                    await DisplayAlert("Disculpa",
                        "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.",
                        "Aceptar");
                }
            }
            else
            {
                OcultarIndicador();
                await DisplayAlert("Disculpa",
                    "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.",
                    "Aceptar");
            }
        }

        /// <summary>
        /// The idle state sets the frame to 0.7 opacity and re-enables login; MostrarIndicador is
        /// its exact opposite.
        /// </summary>
        private void OcultarIndicador()
        {
            frameLogin.Opacity = 0.7;
            loadingActivityIndicator.IsRunning = false;
            loadingActivityIndicator.IsVisible = false;
            buttonAcceder.IsEnabled = true;
        }

        /// <summary>
        /// Disabling buttonAcceder keeps a second login request from starting while one is in
        /// progress; the register button stays active.
        /// </summary>
        private void MostrarIndicador()
        {
            frameLogin.Opacity = 1;
            loadingActivityIndicator.IsRunning = true;
            loadingActivityIndicator.IsVisible = true;
            buttonAcceder.IsEnabled = false;
        }
    }
}
