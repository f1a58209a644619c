/*
 * Exercises company registration and editing end to end through the real pages of a Xamarin.Forms
 * app, driving controls the way a user would and then checking the rows the service stored. Each
 * scenario is an async method that receives an Arranque, from which it reads the current page,
 * recorded alerts and queued dialog answers, and that it calls to wait or go back. The private
 * helpers at the end find controls by label text or placeholder and press buttons. Pulsar is the
 * step that waits for the page a button leads to.
 */
using System.Linq;
using System.Threading.Tasks;
using ApiRest;
using Fenroza.Host;
using Fenroza.ViewModels;
using Fenroza.Views;
using Xamarin.Forms;
using Xunit;
using static Fenroza.Tests.Pantallas;

namespace Fenroza.Tests
{
    /// <summary>J31–J32: registrar una empresa con sus grupos, sucursales, cuentas, redes y enlaces; modificar su registro.</summary>
    public class RegistroDeEmpresaTests
    {
        /// <summary>
        /// Runs the scenario signed in with the client account; the scenario below fills every
        /// section of a new company before sending it.
        /// </summary>
        [Fact]
        public void J31_UnClienteRegistraSuEmpresa() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", RegistrarEmpresa);

        /// <summary>
        /// The test walks the whole registration, checks each stored table row by the new company's
        /// id, and then reopens the company from the store listing.
        /// </summary>
        static async Task RegistrarEmpresa(Arranque a)
        {
            await OpcionDelUsuario(a, "Registra aquí tu empresa o negocio");
            var registro = Assert.IsType<EmpresaRegistroPage>(a.PaginaActual);
            Elegir(Tras<Picker>(registro, "Pais de origen:"), "Venezuela");
            Elegir(Tras<Picker>(registro, "Seleccione el area comercial de sus empresas o negocios:"), "Farmacia");
            Escribir(registro, "Ingrese el nombre comercial de su grupo de empresas o negocios", "Farmacia Nueva");
            Elegir(Tras<Picker>(registro, "Seleccione la moneda utilizada para establer los precios de sus productos o servicios:"), "Dólar");
            Elegir(Tras<Picker>(registro, "Ahora seleccione la moneda utilizada para mostrar los precios de sus productos o servicios a sus clientes:"), "Bolívar");
            // The text "40" is checked later as the decimal 40m in MontoAlCambio.
            Escribir(registro, "Ingrese monto al cambio", "40");
            Tras<Entry>(registro, "Color de fondo del logo (FORMATO HEX Ejp #FFFFFF):").Text = "#FFFFFF";
            Tras<Entry>(registro, "Color de fondo general (FORMATO HEX Ejp: #FFFFFF):").Text = "#00695C";
            Tras<Entry>(registro, "Color de primer plano (FORMATO HEX Ejp: #000000):").Text = "#FFFFFF";
            Escribir(registro, "Ejemplo: #F0F0F0", "#B2DFDB");
            Interruptor(registro, "Aceptar pagos en efectivo").IsToggled = true;
            Prueba.Foto();
            // Both image uploads are awaited together by the single Esperar below; their stored
            // paths are matched against Prueba.Datos.Archivos near the end.
            registro.Boton("Cargar imagen del banner").SendClicked();
            registro.Boton("Cargar logo").SendClicked();
            await a.Esperar();

            // Un grupo (con su ubicación: la empresa es nueva) y en él una sucursal con horario y foto.
            await Pulsar(a, registro, "Grupos de empresas");
            await Pulsar(a, a.PaginaActual, "Agregar nuevo grupo");
            var grupo = Assert.IsType<EmpresaRegistroFormGrupoPage>(a.PaginaActual);
            Escribir(grupo, "Ingrese el nombre del Grupo", "Centro");
            // The latitude entry must be present here because the company is new; the edit
            // scenario checks that an existing company's group lacks it.
            Assert.Contains(grupo.Descendientes(true).OfType<Entry>(), e => e.Placeholder == "Ingrese el valor de latitud ");
            Escribir(grupo, "Ingrese el valor de latitud ", "10.50");
            Escribir(grupo, "Ingrese el valor de la longitud", "-66.91");
            await Pulsar(a, grupo, "Agregar nuevo grupo");
            await Pulsar(a, a.PaginaActual, "Sucursales");
            await Pulsar(a, a.PaginaActual, "Agregar nueva sucursal");
            var sucursal = Assert.IsType<EmpresaRegistroFormSucursalPage>(a.PaginaActual);
            Elegir(Tras<Picker>(sucursal, "Pais de establecimiento: "), "Venezuela");
            Elegir(Tras<Picker>(sucursal, "Seleccione un tipo de persona:"), "Jurídico");
            Escribir(sucursal, "Número de indetificación", "41234567-8");
            Tras<Entry>(sucursal, "Nombre comercial (Es la que visualizaran sus clientes):").Text = "Farmacia Nueva Centro";
            Escribir(sucursal, "Dirección comercial", "Av. Baralt, Caracas");
            Elegir(Tras<Picker>(sucursal, "Ubicación Estado:"), "Distrito Capital");
            Elegir(Tras<Picker>(sucursal, "Localidad:"), "Caracas");
            Escribir(sucursal, "Teléfono", "+58 212 5550909");
            sucursal.Boton("Cargar foto").SendClicked();
            await a.Esperar();
            // The hour block is located as the Grid whose button reads "+", so that block must
            // hold exactly one Picker and one Button for the Single calls to succeed.
            var bloque = sucursal.Buscar<Grid>(g => g.Children.OfType<Button>().Any(b => b.Text == "+"));
            Elegir(bloque.Children.OfType<Picker>().Single(), "Lunes");
            var horas = bloque.Children.OfType<Entry>().ToList();
            // The assertion on HoraFinalHora expects 17, so the third entry is read as the end
            // hour.
            horas[0].Text = "8"; horas[1].Text = "0"; horas[2].Text = "17"; horas[3].Text = "30";
            bloque.Children.OfType<Button>().Single().SendClicked();
            // Pressing "+" must add exactly one block to bloquesDeHorasDeTrabajo; a second block
            // would fail Assert.Single.
            Assert.Single(sucursal.FindByName<StackLayout>("bloquesDeHorasDeTrabajo").Children);
            await Pulsar(a, sucursal, "Agregar nueva sucursal");
            Assert.Contains("Farmacia Nueva Centro", a.Pantalla());
            // Two backward steps leave the branch list and then the group list, so that registro
            // is the current page again.
            await a.Atras();
            await a.Atras();

            await Pulsar(a, registro, "Cuentas bancarias");
            await Pulsar(a, a.PaginaActual, "Agregar nueva cuenta");
            var cuenta = a.PaginaActual;
            Elegir(Tras<Picker>(cuenta, "Pais de origen:"), "Venezuela");
            Elegir(Tras<Picker>(cuenta, "Tipo de persona con la cual esta registrada la cuenta bancaria:"), "Jurídico");
            Escribir(cuenta, "Número de indetificación", "41234567-8");
            Tras<Entry>(cuenta, "Ingrese el nombre o razon social del propiertario de la cuenta bancaria").Text = "Farmacia Nueva, C.A.";
            Escribir(cuenta, "Número de cuenta", "0102-0999-11-0000055555");
            Elegir(Tras<Picker>(cuenta, "Seleccione una entidad bancaria:"), "Banco de Venezuela");
            Elegir(Tras<Picker>(cuenta, "Seleccione la moneda con la cual va aceptar pagos en esta cuenta bancaria:"), "Bolívar");
            await Pulsar(a, cuenta, "Agregar nueva cuenta");
            await a.Atras();

            await Pulsar(a, registro, "Cuentas Paypal/Zelle");
            await Pulsar(a, a.PaginaActual, "Agregar nueva cuenta");
            var payPal = a.PaginaActual;
            Escribir(payPal, "Ingrese dirección de correo", "cobros@farmacianueva.test");
            Elegir(Tras<Picker>(payPal, "Seleccione la moneda con la cual va aceptar pagos en esta cuenta:"), "Dólar");
            // Buscar without a predicate takes the first Switch found, while the next line takes
            // the Switch that follows the "PayPal" label.
            var interruptorPayPal = payPal.Buscar<Switch>();
            var interruptorZelle = Tras<Switch>(payPal, "PayPal");
            interruptorZelle.IsToggled = true;
            interruptorZelle.IsToggled = false;
            Assert.False(interruptorPayPal.IsToggled); // quitar Zelle deja ambos apagados
            interruptorPayPal.IsToggled = true;
            await Pulsar(a, payPal, "Agregar nueva cuenta");
            await a.Atras();

            await Pulsar(a, registro, "Redes sociales");
            await Pulsar(a, a.PaginaActual, "Agregar nueva Red Social");
            var red = a.PaginaActual;
            Elegir(Tras<Picker>(red, "Seleccione una Red social:"), "Instagram");
            red.Buscar<Entry>().Text = "https://instagram.com/farmacianueva";
            await Pulsar(a, red, "Agregar nueva red");
            await a.Atras();

            await Pulsar(a, registro, "Enlaces de Interes");
            await Pulsar(a, a.PaginaActual, "Agregar nuevo enlace");
            var enlace = a.PaginaActual;
            Escribir(enlace, "Ingrese el nombre", "Guía de salud");
            Escribir(enlace, "Ejemplo: http://mienlace.com", "https://salud.example/guia");
            await Pulsar(a, enlace, "Agregar nuevo enlace");
            await a.Atras();

            // The queued "Si" answers the confirmation dialog that "Enviar registro" raises.
            a.Respuestas.Enqueue("Si");
            await Pulsar(a, registro, "Enviar registro");
            // Alertas keeps every alert text in order, so the confirmation appears somewhere in it
            // and the success message is the last entry.
            Assert.Contains(a.Alertas, t => t.StartsWith("Confirmar registro:"));
            Assert.StartsWith("Exito: Su empresa o negocio ha sido registrado", a.Alertas.Last());

            // Every lookup below filters by the new EmpresaId, and Single fails if the
            // registration wrote zero rows or more than one to any table.
            var datos = Prueba.Datos;
            var empresa = datos.Filas("Empresas").Single(e => e.Texto("Nombre") == "Farmacia Nueva");
            int id = empresa.Entero("EmpresaId");
            Assert.Equal(40m, empresa.Decimal("MontoAlCambio"));
            Assert.Equal("#00695C", empresa.Texto("ColorFondoBarraDeTitulo"));
            foreach (var foto in new[] { empresa.Texto("SourceBanner"), empresa.Texto("SourceLogo") })
                Assert.Contains(datos.Archivos.Keys, k => foto.EndsWith(k));
            var filaGrupo = datos.Filas("EmpresaGrupos").Single(g => g.Entero("EmpresaId") == id);
            Assert.Equal(("Centro", "10.50"), (filaGrupo.Texto("Nombre"), filaGrupo.Texto("Latitud")));
            var filaSucursal = datos.Filas("Sucursales").Single(s => s.Entero("EmpresaId") == id);
            // The branch must point at the group created in the same registration.
            Assert.Equal(filaGrupo.Entero("Id"), filaSucursal.Entero("EmpresaGrupoId"));
            Assert.Equal("Av. Baralt, Caracas", filaSucursal.Texto("DireccionComercial"));
            Assert.Equal(17, filaSucursal.Lista("BloquesHorarioDeTrabajo").Single().Entero("HoraFinalHora"));
            Assert.StartsWith("http", filaSucursal.Texto("SourceFotoSucursal"));
            Assert.Equal("0102-0999-11-0000055555", datos.Filas("EmpresaCuentasBancarias").Single(c => c.Entero("EmpresaId") == id).Texto("NumeroDeCuenta"));
            Assert.Equal("cobros@farmacianueva.test", datos.Filas("EmpresaCuentasPayPal").Single(c => c.Entero("EmpresaId") == id).Texto("Email"));
            // The social network row stores id 2 for the network chosen on the social network
            // page.
            Assert.Equal(2, datos.Filas("EmpresaRedesSociales").Single(r => r.Entero("EmpresaId") == id).Entero("RedSocialId"));
            Assert.Equal("Guía de salud", datos.Filas("EmpresaEnlacesDeInteres").Single(e => e.Entero("EmpresaId") == id).Texto("Nombre"));
            int clienteId = datos.ClientePorEmail("cliente@fenroza.test").Entero("ClienteId");
            // Registering must grant the client edit permission on the new company.
            Assert.Contains(Permiso.EdicionDeRegistroDeEmpresa, datos.PermisosDe(clienteId, id));

            // La tienda nueva está en el listado de tiendas, en revisión.
            TiendaOnlineViewModel.Current.CommandSeleccionarOtraEmpresa.Execute(null);
            await a.Esperar();
            var lista = EmpresasPage.Current.Buscar<CollectionView>();
            var nueva = lista.ItemsSource.Cast<EmpresaViewModel>().Single(t => t.Nombre == "Farmacia Nueva");
            Assert.Equal("En revisión", nueva.StatusNombre);

            // Abierta desde el listado, su portada muestra sus medios de pago y su red social.
            lista.Elemento(nueva).Buscar<Frame>(f => f.GestureRecognizers.Count > 0).Tocar();
            await a.Esperar();
            var tienda = TiendaOnlineViewModel.Current;
            Assert.Equal("Farmacia Nueva", tienda.TitleHome);
            // The order follows the choices made above: the cash switch, the bank account, and the
            // PayPal account.
            Assert.Equal(new[] { "Efectivo", "Transferencia bancaria", "PayPal" }, tienda.MediosDePagosAceptados.Select(m => m.Nombre));
            Assert.Single(tienda.RedesSociales);
        }

        /// <summary>
        /// The same client account checks the two guards before sending: the confirmation dialog
        /// and the required trade name.
        /// </summary>
        [Fact]
        public void J31_ElRegistroPideConfirmacionYElNombre() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", ConfirmacionYNombre);

        static async Task ConfirmacionYNombre(Arranque a)
        {
            // The row count is taken before any action so that the last assertion can prove
            // nothing was inserted.
            int empresas = Prueba.Datos.Filas("Empresas").Count;
            await OpcionDelUsuario(a, "Registra aquí tu empresa o negocio");
            var registro = a.PaginaActual;
            Elegir(Tras<Picker>(registro, "Pais de origen:"), "Venezuela");
            Elegir(Tras<Picker>(registro, "Seleccione el area comercial de sus empresas o negocios:"), "Farmacia");

            // "No" en la confirmación: no se envía nada.
            await Pulsar(a, registro, "Enviar registro");
            // No answer is queued for this press, so exactly one alert, the confirmation, has been
            // shown.
            Assert.Equal("Confirmar registro: ¿Realmente desea proceder a enviar el registro de su empresa?", a.Alertas.Single());

            // Sin nombre comercial el servicio no registra la empresa.
            a.Respuestas.Enqueue("Si");
            await Pulsar(a, registro, "Enviar registro");
            // The name was never written, so after confirming, the last alert is the service's
            // refusal.
            Assert.Equal("Disculpa: Indique el nombre comercial de su empresa o negocio.", a.Alertas.Last());
            Assert.Equal(empresas, Prueba.Datos.Filas("Empresas").Count);
        }

        [Fact]
        public void J32_ElAdministradorModificaElRegistro()
        {
            // One Prueba serves both launches and is disposed when the method ends.
            using var prueba = new Prueba();
            prueba.Recordar(1, "admin@fenroza.test", "admin123");
            // ModificarRegistro runs first; the second launch then checks that the saved name is
            // shown when the app starts again.
            prueba.Arrancar(ModificarRegistro);
            prueba.Arrancar(InicioConElNombreNuevo);
        }

        /// <summary>
        /// Edits the seeded company from the console: it first checks the loaded values, then
        /// changes the name and one branch address, and generates a new sync token before applying.
        /// </summary>
        static async Task ModificarRegistro(Arranque a)
        {
            await AbrirConsola(a, "Modificar registro de empresa");
            var registro = Assert.IsType<EditarEmpresaRegistroPage>(a.PaginaActual);
            var nombre = registro.Buscar<Entry>(e => e.Placeholder == "Ingrese el nombre comercial de su grupo de empresas o negocios");
            // The loaded fields must reflect the stored company before anything is changed.
            Assert.Equal("Farmacia Demo", nombre.Text);
            Assert.Equal("Dólar", Tras<Picker>(registro, "Seleccione la moneda utilizada para establer los precios de sus productos o servicios:").SelectedItem.ToString());
            nombre.Text = "Farmacia Demo Express";

            await Pulsar(a, registro, "Grupos de empresas");
            var grupos = a.PaginaActual;
            Assert.Contains("Zulia", a.Pantalla());
            // El grupo de una empresa ya registrada no muestra la ubicación.
            grupos.Buscar<Frame>(f => f.Descendientes().OfType<Label>().Any(l => l.Text == "Caracas")).Tocar();
            await a.Esperar();
            Assert.DoesNotContain(a.PaginaActual.Descendientes(true).OfType<Entry>(), e => e.Placeholder == "Ingrese el valor de latitud ");
            await a.Atras();

            // Passing the group Frame as the search root presses the "Sucursales" button that
            // belongs to that group and not to another group.
            await Pulsar(a, grupos.Buscar<Frame>(f => f.Descendientes().OfType<Label>().Any(l => l.Text == "Caracas")), "Sucursales");
            var sucursales = a.PaginaActual;
            Fila(sucursales, "Farmacia Demo Sede Centro").Tocar();
            await a.Esperar();
            var sucursal = a.PaginaActual;
            Assert.Equal("Av. Urdaneta, Esq. Pelota, Caracas", Tras<Entry>(sucursal, "Dirección comercial (Es la que visualizaran sus clientes):").Text);
            Tras<Entry>(sucursal, "Dirección comercial (Es la que visualizaran sus clientes):").Text = "Av. Francisco Solano, Sabana Grande";
            await Pulsar(a, sucursal, "Guardar cambios");
            // The branch address is stored as soon as "Guardar cambios" is pressed, before
            // "Aplicar cambios" on the company page.
            Assert.Equal("Av. Francisco Solano, Sabana Grande", Prueba.Datos.Buscar("Sucursales", "SucursalId", 1).Texto("DireccionComercial"));

            // Un token de sincronización nuevo para la sucursal.
            a.Respuestas.Enqueue("Si");
            Fila(sucursales, "Farmacia Demo Sede Centro").Etiqueta("Generar nuevo token de sincronzación").Tocar();
            await a.Esperar();
            string token = Prueba.Datos.Buscar("Sucursales", "SucursalId", 1).Texto("TokenDeSincronizacion");
            // The new token is read back from the branch row and must appear verbatim in the
            // success alert.
            Assert.NotEqual("", token);
            Assert.Equal("Exito: El nuevo token de sincronización de Farmacia Demo Sede Centro es: " + token, a.Alertas.Last());
            await a.Atras();
            await a.Atras();

            // Applying the changes stores the new company name.
            await Pulsar(a, registro, "Aplicar cambios");
            Assert.Equal("Exito: Los cambios del registro de su empresa han sido guardados.", a.Alertas.Last());
            Assert.Equal("Farmacia Demo Express", Prueba.Datos.Empresa(1).Texto("Nombre"));
            // The edits must leave exactly three branch rows for company 1.
            Assert.Equal(3, Prueba.Datos.Filas("Sucursales").Count(s => s.Entero("EmpresaId") == 1));
        }

        /// <summary>
        /// Runs on the second launch and only reads the first screen, so it returns a completed
        /// task without awaiting anything.
        /// </summary>
        static Task InicioConElNombreNuevo(Arranque a)
        {
            Assert.StartsWith("# Farmacia Demo Express", a.Pantalla());
            return Task.CompletedTask;
        }

        // ---------------------------------------------------------------- cómo toca la pantalla un usuario

        static async Task Pulsar(Arranque a, Element donde, string boton)
        {
            // Esperar is awaited after the click so that the next step sees the page the click
            // leads to through a.PaginaActual.
            donde.Boton(boton).SendClicked();
            await a.Esperar();
        }

        /// <summary>El control que sigue a la etiqueta con ese texto en su mismo contenedor.</summary>
        static T Tras<T>(Element pagina, string etiqueta) where T : View
        {
            // Finds the labelled control among the label's siblings. For example, with children
            // [Label A, Entry, Label B, Picker], the label B at index 2 skips three children and
            // returns the Picker. The cast throws if the label's parent is not a Layout<View>, and
            // First throws if no control of type T follows.
            var label = pagina.Etiqueta(etiqueta);
            var hermanos = ((Layout<View>)label.Parent).Children;
            return hermanos.Skip(hermanos.IndexOf(label) + 1).OfType<T>().First();
        }

        static void Escribir(Element pagina, string placeholder, string texto) =>
            pagina.Buscar<Entry>(e => e.Placeholder == placeholder).Text = texto;

        /// <summary>
        /// Selects the item whose ToString matches the text; First throws when no item matches.
        /// </summary>
        static void Elegir(Picker picker, string texto) =>
            picker.SelectedItem = picker.ItemsSource.Cast<object>().First(o => o.ToString() == texto);

        /// <summary>
        /// Takes the Switch that shares the label's container; Single throws when that container
        /// holds no switch or more than one.
        /// </summary>
        static Switch Interruptor(Element pagina, string etiqueta) =>
            ((Layout<View>)pagina.Etiqueta(etiqueta).Parent).Children.OfType<Switch>().Single();

        /// <summary>La fila (con su gesto de toque) de una sucursal en la lista de sucursales del grupo.</summary>
        static StackLayout Fila(Page sucursales, string nombre) =>
            sucursales.Buscar<StackLayout>(s => s.GestureRecognizers.Count > 0 && s.Children.OfType<Label>().Any(l => l.Text == nombre));
    }
}
