/*
 * Drives the account flows through the running app: logging in from the user tab's popup, logging
 * out, registering, editing personal data, changing the password or e-mail, renewing a forgotten
 * password and changing the profile photo. Each scenario fills named controls through FindByName,
 * fires the button and awaits a.Esperar. It then checks the alert text, the current page or popup
 * stack, UserSesion and the rows in Prueba.Datos. AbrirIngresar and Ingresar form the shared login
 * path, which ConsolaTests also uses. Scenarios that must survive an app restart run as two starts
 * on one Prueba.
 */
using System.Linq;
using System.Threading.Tasks;
using ApiRest;
using Fenroza.Host;
using Fenroza.Views;
using Xamarin.Forms;
using Xunit;
using static Fenroza.Tests.Pantallas;

namespace Fenroza.Tests
{
    /// <summary>
    /// La cuenta (J17–J24). Regla de ApiRest para lo que el servidor real mandaría por correo: la primera clave de un
    /// cliente nuevo y la clave renovada son su número de identificación; el correo queda verificado en el acto.
    /// </summary>
    public class CuentaTests
    {
        // ---------------------------------------------------------------- ayudas de pantalla

        /// <summary>La fila de iconos de la cabecera del menú cuyo texto es ese (editar: el nombre; salir: "Cerrar sesión").</summary>
        static async Task TocarCabecera(Arranque a, MenuDelUsuarioPage menu, string texto)
        {
            // Buscar with a predicate picks the header row holding a label with exactly that text;
            // the whole row is tapped, not the label.
            menu.Buscar<FlexLayout>(f => f.Children.OfType<Label>().Any(l => l.Text == texto)).Tocar();
            await a.Esperar();
        }

        static async Task<IngresarContent> AbrirIngresar(Arranque a)
        {
            var menu = await PestanaUsuario(a);
            menu.Boton("Ingresa").SendClicked();
            await a.Esperar();
            // The login form is a popup, so it is read from the top of the popup stack rather than
            // from the current page.
            return Assert.IsType<IngresarContent>(a.Popups.PopupStack.Last());
        }

        internal static async Task Ingresar(Arranque a, string email, string password)
        {
            // On failure the popup stays open, so callers read it back from the popup stack and
            // retry with other values.
            var popup = await AbrirIngresar(a);
            popup.FindByName<Entry>("textUsername").Text = email;
            popup.FindByName<Entry>("textPasword").Text = password;
            popup.FindByName<Button>("buttonAcceder").SendClicked();
            await a.Esperar();
        }

        // ---------------------------------------------------------------- J17 entrar

        [Fact]
        public void J17_IngresarConCorreoYClave() => Prueba.Ejecutar(1, null, null, Ingresa);

        static async Task Ingresa(Arranque a)
        {
            await Ingresar(a, "cliente@fenroza.test", "cliente123");

            // A successful login closes the popup and leaves the user menu as the current page.
            Assert.Empty(a.Popups.PopupStack);
            Assert.False(UserSesion.userSesion.IsInvitado);
            var menu = (MenuDelUsuarioPage)a.PaginaActual;
            Assert.Contains("Ana Pérez", a.Pantalla());
            Assert.Contains(menu.Opciones(), o => o.Nombre == "Cambiar clave de acceso");
            // The credentials are kept in secure storage for the silent login of later starts.
            Assert.Equal("cliente@fenroza.test", await Xamarin.Essentials.SecureStorage.GetAsync("Username"));
            Assert.Equal("cliente123", await Xamarin.Essentials.SecureStorage.GetAsync("Password"));
            // A session row ties the token now held by UserSesion to customer 2, the account just
            // used.
            Assert.Contains(Prueba.Datos.Filas("Sesiones"), s => s.Texto("Token") == UserSesion.userSesion.TokenSecurity && s.Entero("ClienteId") == 2);
        }

        [Fact]
        public void J17_ClaveVaciaOIncorrectaYCorreoSinVerificar() => Prueba.Ejecutar(1, null, null, IngresoFallido);

        static async Task IngresoFallido(Arranque a)
        {
            // An empty password gets its own message, distinct from the wrong-password one below.
            await Ingresar(a, "cliente@fenroza.test", "");
            Assert.Equal("Disculpa: Debe ingresar su clave de acceso", a.Alertas.Last());

            var popup = (IngresarContent)a.Popups.PopupStack.Last();
            popup.FindByName<Entry>("textPasword").Text = "otra";
            popup.FindByName<Button>("buttonAcceder").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: Dirección de correo o clave de acceso incorrecta", a.Alertas.Last());
            Assert.True(UserSesion.userSesion.IsInvitado);
            // A failed login keeps the very same popup open.
            Assert.Same(popup, a.Popups.PopupStack.Last());

            // Correo sin verificar: se ofrece un enlace nuevo; por la regla de ApiRest el correo queda verificado.
            popup.FindByName<Entry>("textUsername").Text = "pendiente@fenroza.test";
            popup.FindByName<Entry>("textPasword").Text = "pendiente123";
            // Answers are queued in the order this press raises its two dialogs: first acknowledge
            // the unverified-mail notice, then accept the offered link.
            a.Respuestas.Enqueue("Aceptar");
            a.Respuestas.Enqueue("SI");
            popup.FindByName<Button>("buttonAcceder").SendClicked();
            await a.Esperar();
            // Checked with Contains rather than Last, since the success alert follows it.
            Assert.Contains("Disculpa: Su dirección de correo no ha sido verificada", a.Alertas);
            Assert.StartsWith("Exito: ", a.Alertas.Last());
            Assert.True(Prueba.Datos.Buscar("Clientes", "ClienteId", 3).Bool("IsCorreoVerificado"));

            // The same fields are sent again; now that the mail is verified, the login goes
            // through.
            popup.FindByName<Button>("buttonAcceder").SendClicked();
            await a.Esperar();
            Assert.False(UserSesion.userSesion.IsInvitado);
            Assert.Equal("Luis Gómez", UserSesion.userSesion.Nombre);
        }

        // ---------------------------------------------------------------- J18 salir

        [Fact]
        public void J18_CerrarSesion() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", CierraSesion);

        static async Task CierraSesion(Arranque a)
        {
            var menu = await PestanaUsuario(a);
            // The token is captured first, because the session row holding it is expected to be
            // gone afterwards.
            string token = UserSesion.userSesion.TokenSecurity;
            Assert.False(UserSesion.userSesion.IsInvitado);

            await TocarCabecera(a, menu, "Cerrar sesión");

            Assert.True(UserSesion.userSesion.IsInvitado);
            // The guest layout offers the login button again.
            Assert.Contains("[Ingresa]", a.Pantalla());
            // Logging out also forgets the stored credentials, so a later start does not log in
            // silently.
            Assert.Null(await Xamarin.Essentials.SecureStorage.GetAsync("Username"));
            Assert.Null(await Xamarin.Essentials.SecureStorage.GetAsync("Password"));
            Assert.DoesNotContain(Prueba.Datos.Filas("Sesiones"), s => s.Texto("Token") == token);
        }

        // ---------------------------------------------------------------- J19 registrarse

        static void LlenarRegistro(RegistroDelClienteContent form, string identificacion, string email, string confirmacion)
        {
            // Sets every field to fixed data, so each call fully resets the form. The picker
            // indexes decide stored values: month index 2 is March and gender index 1 is GeneroId
            // 2, so day 7 and year 1990 become 1990-03-07.
            form.FindByName<Picker>("pais").SelectedIndex = 0;
            form.FindByName<Picker>("tipoPersona").SelectedIndex = 0;
            form.FindByName<Entry>("textIdentificacion").Text = identificacion;
            form.FindByName<Entry>("textNombreOrRazonSocial").Text = "Marta Ruiz";
            form.FindByName<Entry>("textDireccionFiscal").Text = "Av. Libertador, Caracas";
            form.FindByName<Entry>("fechaDeNacimientoDia").Text = "7";
            form.FindByName<Picker>("fechaDeNacimientoMes").SelectedIndex = 2;
            form.FindByName<Entry>("fechaDeNacimientoYear").Text = "1990";
            form.FindByName<Picker>("tipoGenero").SelectedIndex = 1;
            form.FindByName<Entry>("textNumeroDeTelefono").Text = "04125550000";
            form.FindByName<Entry>("textCorreoElectronico").Text = email;
            form.FindByName<Entry>("textCorreoElectronicoConfirmacion").Text = confirmacion;
        }

        [Fact]
        public void J19_RegistrarseYEntrarConLaIdentificacion() => Prueba.Ejecutar(1, null, null, Registra);

        static async Task Registra(Arranque a)
        {
            // "Registrate" de la pestaña Usuario abre el formulario.
            var menu = await PestanaUsuario(a);
            // The tab's own button opens the form; going back returns to the menu so the popup
            // route can be tried next.
            menu.Boton("Registrate").SendClicked();
            await a.Esperar();
            Assert.IsType<RegistroDelClienteContent>(a.PaginaActual);
            await a.Atras();

            // El enlace del popup de ingreso cierra el popup y abre el mismo formulario.
            var popup = await AbrirIngresar(a);
            popup.FindByName<Button>("buttonRegistrarse").SendClicked();
            await a.Esperar();
            // The link closes the login popup before opening the form.
            Assert.Empty(a.Popups.PopupStack);
            var form = Assert.IsType<RegistroDelClienteContent>(a.PaginaActual);

            LlenarRegistro(form, "30111222", "marta@fenroza.test", "marta@fenroza.test");
            form.FindByName<Button>("buttonRegistrar").SendClicked();
            await a.Esperar();

            // Registering closes the form, leaving no modal page behind.
            Assert.Empty(a.App.MainPage.Navigation.ModalStack);
            var fila = Prueba.Datos.Filas("Clientes").Single(c => c.Texto("Email") == "marta@fenroza.test");
            Assert.Equal("Marta Ruiz", fila.Texto("NombreOrRazonSocial"));
            Assert.Equal("1990-03-07", fila.Texto("FechaDeNacimiento"));
            Assert.Equal(2, fila.Entero("GeneroId"));

            await Ingresar(a, "marta@fenroza.test", "30111222");
            Assert.False(UserSesion.userSesion.IsInvitado);
            Assert.Equal("Marta Ruiz", UserSesion.userSesion.Nombre);
        }

        [Fact]
        public void J19_CorreoRegistradoYConfirmacionDistinta() => Prueba.Ejecutar(1, null, null, RegistroRechazado);

        static async Task RegistroRechazado(Arranque a)
        {
            var menu = await PestanaUsuario(a);
            menu.Boton("Registrate").SendClicked();
            await a.Esperar();
            var form = (RegistroDelClienteContent)a.PaginaActual;
            // The count is taken before the three rejected attempts, none of which may add a
            // customer.
            int clientes = Prueba.Datos.Filas("Clientes").Count;

            // An e-mail that an existing customer already uses.
            LlenarRegistro(form, "30111222", "cliente@fenroza.test", "cliente@fenroza.test");
            form.FindByName<Button>("buttonRegistrar").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: Dirección de correo ya registrada", a.Alertas.Last());

            // The confirmation misses the last letter.
            LlenarRegistro(form, "30111222", "marta@fenroza.test", "marta@fenroza.tes");
            form.FindByName<Button>("buttonRegistrar").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: La confirmación de su correo no es igual, Por favor verifique", a.Alertas.Last());

            // Sin el día de nacimiento el formulario lo pide.
            LlenarRegistro(form, "30111222", "marta@fenroza.test", "marta@fenroza.test");
            // Clearing only the day after a full refill isolates the date check.
            form.FindByName<Entry>("fechaDeNacimientoDia").Text = "";
            form.FindByName<Button>("buttonRegistrar").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: Debe ingresar una fecha de nacimiento válida", a.Alertas.Last());

            // All rejections keep the same form instance open.
            Assert.Same(form, a.PaginaActual);
            Assert.Equal(clientes, Prueba.Datos.Filas("Clientes").Count);
        }

        // ---------------------------------------------------------------- J20 editar mis datos

        [Fact]
        public void J20_EditarMisDatos() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", EditaDatos);

        static async Task EditaDatos(Arranque a)
        {
            var menu = await PestanaUsuario(a);
            // Tapping the header row that shows the customer's name opens the registration form
            // for editing, prefilled from the store.
            await TocarCabecera(a, menu, "Ana Pérez");

            var form = Assert.IsType<RegistroDelClienteContent>(a.PaginaActual);
            Assert.Equal("12345678", form.FindByName<Entry>("textIdentificacion").Text);
            // The gender picker holds TipoGenero items, so the selection is read through its
            // Nombre.
            Assert.Equal("Femenino", ((Fenroza.Lib.Model.TipoGenero)form.FindByName<Picker>("tipoGenero").SelectedItem).Nombre);
            form.FindByName<Entry>("textNombreOrRazonSocial").Text = "Ana Pérez de Silva";
            form.Boton("Guardar cambios").SendClicked();
            await a.Esperar();

            // Saving returns to the same menu instance, whose header then shows the new name.
            Assert.Same(menu, a.PaginaActual);
            Assert.Contains("Ana Pérez de Silva", a.Pantalla());
            var fila = Prueba.Datos.Cliente(2);
            Assert.Equal("Ana Pérez de Silva", fila.Texto("NombreOrRazonSocial"));
            // The e-mail is untouched by the edit.
            Assert.Equal("cliente@fenroza.test", fila.Texto("Email"));
        }

        // ---------------------------------------------------------------- J21 cambiar la clave

        [Fact]
        public void J21_CambiarClave()
        {
            // Two starts: the first changes the password, and the second starts with the old
            // credentials still stored on the device.
            using var p = new Prueba();
            p.Recordar(1, "cliente@fenroza.test", "cliente123");
            p.Arrancar(CambiaClave);
            p.Arrancar(EntraConLaClaveNueva);
        }

        static async Task CambiaClave(Arranque a)
        {
            var menu = await PestanaUsuario(a);
            await TocarOpcion(a, menu, "Cambiar clave de acceso");
            var pagina = Assert.IsType<CambiarPasswordContent>(a.PaginaActual);

            // A wrong current password goes first, so the rejection is seen before the real
            // change.
            pagina.FindByName<Entry>("textPasswordAtual").Text = "equivocada";
            pagina.FindByName<Entry>("textNuevoPassword").Text = "nueva456";
            pagina.FindByName<Entry>("textConfirmacionNuevoPassword").Text = "nueva456";
            pagina.FindByName<Button>("buttonCambiarPassword").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: La clave de acceso actual es incorrecta", a.Alertas.Last());

            // Only the current password is corrected; the new password and its confirmation keep
            // their values.
            pagina.FindByName<Entry>("textPasswordAtual").Text = "cliente123";
            pagina.FindByName<Button>("buttonCambiarPassword").SendClicked();
            await a.Esperar();
            Assert.Equal("Exito: Su clave de acceso fue cambiada", a.Alertas.Last());
            Assert.Same(menu, a.PaginaActual);
            Assert.Equal("nueva456", Prueba.Datos.Cliente(2).Texto("Password"));
            // The session opened before the change still resolves to customer 2, so changing the
            // password does not end it.
            Assert.Equal(2, Prueba.Datos.ClientePorToken(UserSesion.userSesion.TokenSecurity).Entero("ClienteId"));
        }

        static async Task EntraConLaClaveNueva(Arranque a)
        {
            // La clave guardada en el dispositivo es la vieja: el inicio silencioso ya no entra.
            Assert.True(UserSesion.userSesion.IsInvitado);
            // The old password is refused and the popup stays open for the retry below.
            await Ingresar(a, "cliente@fenroza.test", "cliente123");
            Assert.True(UserSesion.userSesion.IsInvitado);
            var popup = (IngresarContent)a.Popups.PopupStack.Last();
            popup.FindByName<Entry>("textPasword").Text = "nueva456";
            popup.FindByName<Button>("buttonAcceder").SendClicked();
            await a.Esperar();
            Assert.False(UserSesion.userSesion.IsInvitado);
        }

        // ---------------------------------------------------------------- J22 cambiar el correo

        [Fact]
        public void J22_CambiarCorreo() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", CambiaCorreo);

        static async Task CambiaCorreo(Arranque a)
        {
            var menu = await PestanaUsuario(a);
            // The option text must match the menu label character for character.
            await TocarOpcion(a, menu, "Cambiar direccíon de correo");
            var pagina = Assert.IsType<CambiarDireccionDeCorreoContent>(a.PaginaActual);

            pagina.FindByName<Entry>("textPasswordAtual").Text = "cliente123";
            pagina.FindByName<Entry>("textNuevaDireccionDeCorreo").Text = "ana@fenroza.test";
            pagina.FindByName<Entry>("textConfirmacionNuevaDireccionDeCorreo").Text = "ana@fenroza.test";
            pagina.FindByName<Button>("buttonCambiarCorreo").SendClicked();
            await a.Esperar();

            // The success message quotes the new address, and the page then returns to the menu.
            Assert.Equal("Exito: Su dirección de correo fue cambiada a ana@fenroza.test", a.Alertas.Last());
            Assert.Same(menu, a.PaginaActual);
            Assert.Equal("ana@fenroza.test", Prueba.Datos.Cliente(2).Texto("Email"));

            // The unchanged password works together with the new address.
            await Ingresar(a, "ana@fenroza.test", "cliente123");
            Assert.False(UserSesion.userSesion.IsInvitado);
        }

        // ---------------------------------------------------------------- J23 renovar la clave olvidada

        [Fact]
        public void J23_RenovarClaveOlvidada() => Prueba.Ejecutar(1, null, null, RenuevaClave);

        static async Task RenuevaClave(Arranque a)
        {
            var popup = await AbrirIngresar(a);
            // The renew link is a tapped label; it closes the popup and opens a page.
            popup.FindByName<Label>("labelRenovarPassword").Tocar();
            await a.Esperar();
            Assert.Empty(a.Popups.PopupStack);
            var pagina = Assert.IsType<RenovarPasswordContent>(a.PaginaActual);

            // An unknown address comes first and is rejected.
            pagina.FindByName<Entry>("textEmail").Text = "nadie@fenroza.test";
            pagina.FindByName<Button>("buttonRenovarPassword").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: Dirección de correo no registrada", a.Alertas.Last());

            pagina.FindByName<Entry>("textEmail").Text = "cliente@fenroza.test";
            pagina.FindByName<Button>("buttonRenovarPassword").SendClicked();
            await a.Esperar();
            Assert.StartsWith("Exito: ", a.Alertas.Last());
            // For this account the renewed password is its identification number, 12345678.
            Assert.Equal("12345678", Prueba.Datos.Cliente(2).Texto("Password"));

            // Back from the renew page before opening the login popup again.
            await a.Atras();
            await Ingresar(a, "cliente@fenroza.test", "12345678");
            Assert.False(UserSesion.userSesion.IsInvitado);
        }

        // ---------------------------------------------------------------- J24 foto de perfil

        [Fact]
        public void J24_FotoDePerfil() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", CambiaFoto);

        static async Task CambiaFoto(Arranque a)
        {
            // Prepared before the picker opens; the returned path is used both to check the
            // uploaded bytes and the image shown.
            string foto = Prueba.Foto();
            var menu = await PestanaUsuario(a);
            // Tapping the round profile picture opens the update popup.
            menu.Buscar<ImageCircle.Forms.Plugin.Abstractions.CircleImage>().Tocar();
            await a.Esperar();
            var popup = Assert.IsType<ActualizarFotoDePerfilView>(a.Popups.PopupStack.Last());

            popup.Boton("Cargar Foto").SendClicked();
            await a.Esperar();
            popup.Boton("Guardar").SendClicked();
            await a.Esperar();

            // The store keeps a full local URL, and the part from "media/" onward is the key of
            // the uploaded file.
            string url = Prueba.Datos.Cliente(2).Texto("SourceFotoDePerfil");
            Assert.StartsWith("http://127.0.0.1:", url);
            var ruta = url.Substring(url.IndexOf("media/"));
            Assert.Equal(System.IO.File.ReadAllBytes(foto), Prueba.Datos.Archivos[ruta].Bytes);
            // The menu now shows the picked local file, not the uploaded URL.
            Assert.Equal(foto, ((FileImageSource)menu.Buscar<ImageCircle.Forms.Plugin.Abstractions.CircleImage>().Source).File);
        }
    }
}
