/*
 * Drives the app page by page like a user. Each scenario runs inside Prueba and gets an Arranque
 * holding the current page, a queue of dialog answers and the logged toasts and alerts. Each
 * scenario checks both the screen text and the rows that Prueba.Datos keeps. The helpers at the
 * end chain a purchase: open the featured product from Inicio, add a quantity per branch, open the
 * Carrito tab and send with the buyer form as filled in. Dialog answers are queued before the
 * click that raises them, in the order the dialogs appear. Tests with several starts share the
 * stored data, so a cart or an order made in one start is found in the next.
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
    /// <summary>Carrito y pedidos: J12–J16 (agregar, editar, enviar, mis pedidos, pedidos recibidos del vendedor).</summary>
    public class CarritoTests
    {
        /// <summary>
        /// Exact branch names of Farmacia Demo as the screen shows them; Agregar and Sucursal match
        /// rows by these strings, so any mismatch makes their Single throw.
        /// </summary>
        const string Centro = "Farmacia Demo Sede Centro", Este = "Farmacia Demo Sede Este";

        // ------------------------------------------------------------------ J12

        [Fact]
        public void J12_AgregarAlCarrito() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", AgregarAlCarrito);

        /// <summary>
        /// Quantities add up per branch: 2 and then 3 at Centro leave one line of 5 at 3.50, and 1
        /// at Este opens a second branch under the same store.
        /// </summary>
        static async Task AgregarAlCarrito(Arranque a)
        {
            await AbrirProductoDestacado(a, "P001");
            Assert.IsType<ProductoEnSucursalesContent>(a.PaginaActual);
            await Agregar(a, Centro, "2");
            Assert.Contains("[toast] Se agregaron (2) Atamel 500 mg x 20 tabletas a su carrito de compras", a.Dialogos.Mensajes);
            await Agregar(a, Centro, "3");
            // Agregar returns the quantity window's screen before Aceptar; Este sells P001 at
            // 3.60, so one unit ends in " 3.60 = 3.60" (J13's 10.70 = 3.50 + 2 x 3.60 agrees).
            Assert.Contains(" 3.60 = 3.60", await Agregar(a, Este, "1"));
            int avisos = a.Dialogos.Mensajes.Count;
            // A quantity of 0 adds nothing and raises no toast, so the message count is unchanged.
            await Agregar(a, Centro, "0");
            Assert.Equal(avisos, a.Dialogos.Mensajes.Count);

            var empresa = Assert.Single(CarritoDeCompraViewModel.Current.Empresas);
            Assert.Equal("Farmacia Demo", empresa.EmpresaNombre);
            Assert.Equal(new[] { Centro, Este }, empresa.Sucursales.Select(s => s.SucursalNombre));
            var linea = Assert.Single(empresa.Sucursales[0].Productos);
            // Centro's single line holds 2 + 3 = 5 units at its price of 3.50; the tuple compares
            // code, quantity and price in one check.
            Assert.Equal(("P001", 5m, 3.5m), (linea.Codigo, linea.Cantidad, linea.Precio));

            string pantalla = await AbrirCarrito(a);
            Assert.Contains(Centro, pantalla);
            Assert.Contains("5 x", pantalla);
        }

        // ------------------------------------------------------------------ J13

        [Fact]
        public void J13_EditarElCarritoQueVuelveTrasReiniciar()
        {
            // Two starts over the same data: the first fills the cart, and the second finds it
            // restored and edits it.
            using var p = new Prueba();
            p.Recordar(1, "cliente@fenroza.test", "cliente123");
            p.Arrancar(AgregarCentroYEste);
            p.Arrancar(EditarCarrito);
        }

        static async Task AgregarCentroYEste(Arranque a)
        {
            await AbrirProductoDestacado(a, "P001");
            await Agregar(a, Centro, "1");
            await Agregar(a, Este, "2");
        }

        /// <summary>
        /// Starts from the cart saved by the previous start: Centro 1 x 3.50 and Este 2 x 3.60.
        /// </summary>
        static async Task EditarCarrito(Arranque a)
        {
            string pantalla = await AbrirCarrito(a);
            Assert.Equal(2, CarritoDeCompraViewModel.Current.Empresas.Single().Sucursales.Count);
            Assert.Contains("TOTAL GENERAL", pantalla);
            // 3.50 + 2 x 3.60 = 10.70; with that total the minimum warning stays hidden, even
            // though Centro alone is 3.50, below the 5.00 minimum that ReglasDelEnvio shows.
            Assert.Contains("10.70", pantalla);
            Assert.DoesNotContain("Compra mínima", pantalla);

            // La sucursal en el mapa y la ruta.
            Sucursal(a, Centro).Descendientes().OfType<View>().First(v => v.GestureRecognizers.Count > 0).Tocar();
            await a.Esperar();
            var mapa = Assert.IsType<GoogleMapContent>(a.PaginaActual);
            // Trazar ruta passes Centro's coordinates to the Map stub, which logs them in
            // AccionesDelDispositivo.
            mapa.Boton("Trazar ruta").SendClicked();
            await a.Esperar();
            Assert.Contains(Xamarin.Essentials.AccionesDelDispositivo.Lista, x => x.StartsWith("[mapa] 10.5061,-66.9146"));
            await a.Atras();
            Assert.IsType<CarritoDeCompraPage>(a.PaginaActual);

            // ⊕ adds one unit at Centro: 2 x 3.50 + 7.20 = 14.20.
            await Icono(a, Centro, "\uf055");
            Assert.Contains("14.20", a.Pantalla());
            // Two ⊖ take Centro from 2 units to 0, and a branch with no units disappears from the
            // cart screen.
            await Icono(a, Centro, "\uf056");
            await Icono(a, Centro, "\uf056");
            Assert.DoesNotContain(Centro, a.Pantalla());

            // Doble toque: la ventana de cantidad.
            Linea(a, Este).Tocar();
            await a.Esperar();
            var cantidad = Assert.IsType<CantidadDeLaComraDelProductoPage>(a.PaginaActual);
            // Este drops to 1 x 3.60, the whole cart now, which is under the 5.00 minimum, so the
            // warning appears.
            cantidad.Buscar<Entry>().Text = "1";
            cantidad.Boton("Aceptar").SendClicked();
            await a.Esperar();
            pantalla = a.Pantalla();
            Assert.Contains("1 x", pantalla);
            Assert.Contains("Compra mínima", pantalla);

            // ✕ removes the last line; with no branch left the store itself goes and the
            // empty-cart text shows.
            await Icono(a, Este, "\uf00d");
            Assert.Empty(CarritoDeCompraViewModel.Current.Empresas);
            Assert.Contains("Usted aún no ha añadido productos a su carrito de compra", a.Pantalla());
        }

        // ------------------------------------------------------------------ J14

        [Fact]
        public void J14_EnviarPedido() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", EnviarPedido);

        /// <summary>
        /// One branch gives one order, the first of this test's data, so it is numbered #000001;
        /// the store's WhatsApp chat gets its summary and the cart empties.
        /// </summary>
        static async Task EnviarPedido(Arranque a)
        {
            await EnviarPedidoDeAtamel(a, (Centro, "2"));

            Assert.Contains(a.Alertas, x => x.StartsWith("Exito: Su pedido #000001 fue enviado a Farmacia Demo"));
            var (numero, mensaje) = Assert.Single(Xamarin.Forms.OpenWhatsApp.Chat.Abiertos);
            Assert.Equal("584141234567", numero);
            Assert.Contains("Pedido #000001", mensaje);
            Assert.Contains("2 x Atamel 500 mg x 20 tabletas", mensaje);
            Assert.Empty(CarritoDeCompraViewModel.Current.Empresas);

            var compra = Assert.Single(Prueba.Datos.Filas("ClienteCompras"));
            // SucursalId 1 is Centro, the only branch in this order; PorAprobar is the first state
            // of the chain that J16 walks.
            Assert.Equal((2, 1, "PorAprobar"), (compra.Entero("ClienteId"), compra.Entero("SucursalId"), compra.Texto("Estado")));
            // The identification comes from the buyer form as it was filled in, since
            // EnviarElPedidoAceptandoLosDatos never edits it.
            Assert.Equal("12345678", compra.Objeto("Comprador").Texto("Identificacion"));
            Assert.Equal(2m, compra.Lista("Productos")[0].Decimal("Cantidad"));
        }

        [Fact]
        public void J14_ReglasDelEnvio() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", ReglasDelEnvio);

        static async Task ReglasDelEnvio(Arranque a)
        {
            await AbrirProductoDestacado(a, "P001");
            await Agregar(a, Centro, "1");
            await AbrirCarrito(a);

            // Por debajo del mínimo (3.50 < 5.00): aviso rojo, sin preguntar nada.
            Assert.Contains("Compra mínima", a.Pantalla());
            EmpresaDelCarrito(a).Boton("Enviar pedido").SendClicked();
            await a.Esperar();
            Assert.Contains("[toast] Su pedido no cumple el monto mínimo de la compra para poder ser enviado. Por favor verifique!", a.Dialogos.Mensajes);
            Assert.Empty(a.Alertas);

            // Sin identificación: el mensaje del formulario, y nada se envía.
            await Icono(a, Centro, "\uf055");
            // ⊕ raised Centro to 7.00, above the minimum; this Si answers the send confirmation
            // that now appears.
            a.Respuestas.Enqueue("Si");
            EmpresaDelCarrito(a).Boton("Enviar pedido").SendClicked();
            await a.Esperar();
            var datos = Assert.IsType<DatosDelCompradorPage>(a.PaginaActual);
            // The identification field is picked by its placeholder and emptied, while the other
            // fields keep their values.
            datos.Buscar<Entry>(e => e.Placeholder == "(*) Su nro de cédula/rif/pasaporte").Text = "";
            datos.Boton("Aceptar").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: Indique su número de identificación", a.Alertas.Last());
            // Cancelar closes the form without sending, so no order row is written and the store
            // stays in the cart.
            datos.Boton("Cancelar").SendClicked();
            await a.Esperar();
            Assert.Empty(Prueba.Datos.Filas("ClienteCompras"));
            Assert.Single(CarritoDeCompraViewModel.Current.Empresas);

            // Enviado, pero sin confirmar el WhatsApp ni querer reintentarlo: el carrito de la tienda queda para reintentar.
            a.Respuestas.Enqueue("Si");
            EmpresaDelCarrito(a).Boton("Enviar pedido").SendClicked();
            await a.Esperar();
            // Answers in order: two notices, then No when asked whether the WhatsApp message went
            // out, and No again when offered a retry.
            foreach (var respuesta in new[] { "Aceptar", "Aceptar", "No", "No" }) a.Respuestas.Enqueue(respuesta);
            a.PaginaActual.Boton("Aceptar").SendClicked();
            await a.Esperar();
            Assert.Single(Xamarin.Forms.OpenWhatsApp.Chat.Abiertos);
            Assert.Single(Prueba.Datos.Filas("ClienteCompras"));
            Assert.NotNull(EmpresaDelCarrito(a).Boton("Re-intentar envio por WhatsApp"));
        }

        /// <summary>
        /// A null email and password start the app with no account, as a guest.
        /// </summary>
        [Fact]
        public void J14_UnInvitadoNoEnviaPedidos() => Prueba.Ejecutar(1, null, null, InvitadoEnvia);

        /// <summary>La regla de ApiRest para un invitado: su pedido se rechaza con un mensaje y no se guarda.</summary>
        static async Task InvitadoEnvia(Arranque a)
        {
            await AbrirProductoDestacado(a, "P001");
            await Agregar(a, Centro, "2");
            await AbrirCarrito(a);
            a.Respuestas.Enqueue("Si");
            EmpresaDelCarrito(a).Boton("Enviar pedido").SendClicked();
            await a.Esperar();
            var datos = Assert.IsType<DatosDelCompradorPage>(a.PaginaActual);
            // Each picker is set to its first option and each entry is filled, so the form passes
            // its own checks and the refusal comes from ApiRest.
            foreach (var selector in datos.Descendientes().OfType<Picker>()) selector.SelectedIndex = 0;
            foreach (var campo in datos.Descendientes().OfType<Entry>()) campo.Text = "Invitado 1";
            datos.Boton("Aceptar").SendClicked();
            await a.Esperar();
            Assert.Equal("Disculpa: Para enviar su pedido debe ingresar con su cuenta. Ingrese o regístrese desde el menú Usuario.", a.Alertas.Last());
            Assert.Empty(Xamarin.Forms.OpenWhatsApp.Chat.Abiertos);
            Assert.Empty(Prueba.Datos.Filas("ClienteCompras"));
            Assert.Single(CarritoDeCompraViewModel.Current.Empresas);
        }

        // ------------------------------------------------------------------ J15

        [Fact]
        public void J15_MisPedidos() => Prueba.Ejecutar(1, "cliente@fenroza.test", "cliente123", MisPedidos);

        static async Task MisPedidos(Arranque a)
        {
            await OpcionDelUsuario(a, "Mis pedidos");
            Assert.Contains("No se econtraron pedidos enviados recientemente", a.Pantalla());
            await a.Atras();

            // 2.05 units at 3.50 make 7.175, which the order detail shows rounded as 7.18.
            await EnviarPedidoDeAtamel(a, (Centro, "2.05"));

            ((CarritoDeCompraPage)a.PaginaActual).Boton("Mis pedidos enviados").SendClicked();
            await a.Esperar();
            var pagina = Assert.IsType<PedidosEnviadosPage>(a.PaginaActual);
            Assert.DoesNotContain("No se econtraron pedidos", a.Pantalla());
            var lista = pagina.Buscar<CollectionView>();
            var pedido = Assert.Single(lista.ItemsSource.Cast<PedidoEnviadoViewModel>());
            await TocarElemento(a, lista, pedido);
            await a.Esperar();
            Assert.IsType<PedidoEnviadoDetallesPage>(a.PaginaActual);
            string pantalla = a.Pantalla();
            Assert.Contains("000001", pantalla);
            Assert.Contains("En espera por aprobación", pantalla);
            Assert.Contains("7.18", pantalla);
            // The newlines make 2.05 match only as a screen line of its own, not inside another
            // number.
            Assert.Contains("\n2.05\n", pantalla);
        }

        // ------------------------------------------------------------------ J16

        [Fact]
        public void J16_PedidosRecibidosDelVendedor()
        {
            // Four starts on the same data while switching accounts: the client sends, the admin
            // approves #000001 and rejects #000002, the client sees both states, and the admin
            // dispatches and delivers #000001.
            using var p = new Prueba();
            p.Recordar(1, "cliente@fenroza.test", "cliente123");
            p.Arrancar(EnviarDosPedidos);
            p.Recordar(1, "admin@fenroza.test", "admin123");
            p.Arrancar(AprobarUnoRechazarOtro);
            p.Recordar(1, "cliente@fenroza.test", "cliente123");
            p.Arrancar(ElCompradorVeLosEstados);
            p.Recordar(1, "admin@fenroza.test", "admin123");
            p.Arrancar(DespacharYEntregar);
        }

        /// <summary>Un carrito con dos sucursales: un pedido por sucursal, #000001 (Centro) y #000002 (Este).</summary>
        static async Task EnviarDosPedidos(Arranque a)
        {
            // One send covers both branches, yields one order per branch and announces them in a
            // single plural alert.
            await EnviarPedidoDeAtamel(a, (Centro, "2"), (Este, "1"));
            Assert.Contains(a.Alertas, x => x.StartsWith("Exito: Sus pedidos #000001, #000002 fueron enviados"));
        }

        static async Task AprobarUnoRechazarOtro(Arranque a)
        {
            // The admin's Pedidos recibidos lists the client's orders, and the detail shows the
            // buyer's name.
            var recibido = await AbrirPedidoRecibido(a, "000001");
            Assert.Contains("Ana Pérez", a.Pantalla());
            // The check follows the click with no Esperar, so it relies on the PhoneDialer stub
            // logging the number at once.
            a.PaginaActual.Boton("LLamar al cliente").SendClicked();
            Assert.Contains("[llamar] 04241234567", Xamarin.Essentials.AccionesDelDispositivo.Lista);

            // Aceptar answers the confirmation that approving raises.
            a.Respuestas.Enqueue("Aceptar");
            a.PaginaActual.Boton("Aprobar pedido").SendClicked();
            await a.Esperar();
            // The view model taken from the list changes in place and no longer reports waiting
            // for approval.
            Assert.False(recibido.IsPorAprobar);
            string pantalla = a.Pantalla();
            // Pantalla shows buttons as [text]; after approving, only the next step's button
            // remains.
            Assert.DoesNotContain("[Aprobar pedido]", pantalla);
            Assert.Contains("[Despachar pedido]", pantalla);
            // Approving moves the stored state from PorAprobar to PorSerDespachado.
            Assert.Equal("PorSerDespachado", Compra(1).Texto("Estado"));
            // Back lands on the received list, so AbrirPedidoRecibido opens #000002 from there
            // without going through the menu again.
            await a.Atras();

            await AbrirPedidoRecibido(a, "000002");
            a.Respuestas.Enqueue("Aceptar");
            a.PaginaActual.Boton("Rechazar pedido").SendClicked();
            await a.Esperar();
            Assert.DoesNotContain("[Rechazar pedido]", a.Pantalla());
            // Rejecting leaves the stored state at Rechazado.
            Assert.Equal("Rechazado", Compra(2).Texto("Estado"));
        }

        static async Task ElCompradorVeLosEstados(Arranque a)
        {
            await OpcionDelUsuario(a, "Mis pedidos");
            // Orders are keyed by number; a repeated number would make ToDictionary throw.
            var pedidos = a.PaginaActual.Buscar<CollectionView>().ItemsSource.Cast<PedidoEnviadoViewModel>().ToDictionary(x => x.NumeroDeCompra);
            // #000001 is approved and waiting for dispatch, so (false, true); #000002 was
            // rejected, so both flags are false.
            Assert.Equal((false, true), (pedidos["000001"].IsPorAprobar, pedidos["000001"].IsPorSerDespachado));
            Assert.Equal((false, false), (pedidos["000002"].IsPorAprobar, pedidos["000002"].IsPorSerDespachado));
        }

        static async Task DespacharYEntregar(Arranque a)
        {
            // #000001 was left at PorSerDespachado by the earlier admin start.
            var recibido = await AbrirPedidoRecibido(a, "000001");
            a.Respuestas.Enqueue("Aceptar");
            a.PaginaActual.Boton("Despachar pedido").SendClicked();
            await a.Esperar();
            Assert.Equal("Despachado", Compra(1).Texto("Estado"));
            // After dispatch the same view model offers the delivery step.
            Assert.True(recibido.IsDarPedidoPorRecibido);
            string pantalla = a.Pantalla();
            Assert.DoesNotContain("[Despachar pedido]", pantalla);
            Assert.Contains("[Dar por entregado al cliente]", pantalla);

            a.Respuestas.Enqueue("Aceptar");
            a.PaginaActual.Boton("Dar por entregado al cliente").SendClicked();
            await a.Esperar();
            // The full chain ends here: PorAprobar, PorSerDespachado, Despachado, Entregado.
            Assert.Equal("Entregado", Compra(1).Texto("Estado"));
            Assert.DoesNotContain("[Dar por entregado al cliente]", a.Pantalla());
        }

        [Fact]
        public void J16_ReglasDeLosEstados() => Prueba.Ejecutar(1, "admin@fenroza.test", "admin123", ReglasDeLosEstados);

        /// <summary>Un paso fuera de orden se rechaza; sin el permiso 4 no se ven pedidos ni se mueven.</summary>
        static async Task ReglasDeLosEstados(Arranque a)
        {
            // The admin first sends an order as a buyer, so #000001 exists and sits at PorAprobar.
            await EnviarPedidoDeAtamel(a, (Centro, "2"));

            // Calls the web service directly, bypassing the buttons: dispatching an order still
            // waiting for approval is refused with a message.
            var despachar = new Fenroza.Lib.WebServices.VendedorDarPedidoPorDespachadoWebService(1);
            Assert.False(await despachar.EnviarAprobacion());
            Assert.Equal("El pedido #000001 no puede darse por despachado en su estado actual.", despachar.ResultadoWebService.Mensaje);

            // The permission set becomes {1, 2}, which has no 4, before approving is tried.
            Prueba.Datos.AsignarPermisos(1, 1, new[] { 1, 2 });
            var aprobar = new Fenroza.Lib.WebServices.VendedorDarPedidoPorAprobadoWebService(1);
            Assert.False(await aprobar.EnviarAprobacion());
            Assert.Equal("No tiene permiso para realizar esta operación.", aprobar.ResultadoWebService.Mensaje);
            var recibidos = new Fenroza.Lib.WebServices.VendedorPedidosRecibidosWebService();
            await recibidos.Consultar();
            // Without that permission the received list comes back empty rather than failing.
            Assert.Empty(recibidos.getPedidos());
            // Neither refused call changed the stored state.
            Assert.Equal("PorAprobar", Compra(1).Texto("Estado"));
        }

        // ------------------------------------------------------------------ ayudas

        /// <summary>Inicio → tarjeta del producto destacado → página del producto en sus sucursales.</summary>
        static async Task AbrirProductoDestacado(Arranque a, string codigo)
        {
            await Pestana(a, "Inicio");
            // The featured list is found by name inside the Inicio page and the product by its
            // code; Single throws if that code is missing.
            var destacados = a.PaginaActual.FindByName<ProductosDestacadosView>("listaDeProductosDestacados").FindByName<CollectionView>("productosDestacados");
            var producto = destacados.ItemsSource.Cast<ProductoBuscadoViewModel>().Single(x => x.Codigo == codigo);
            await TocarElemento(a, destacados, producto);
        }

        /// <summary>En la página del producto: la sucursal → "Agregar al Carrito" → cantidad → Aceptar; devuelve la pantalla de la ventana.</summary>
        static async Task<string> Agregar(Arranque a, string sucursal, string cantidad)
        {
            // The product page holds one row per branch, and the row is matched by its branch
            // name.
            var fila = a.PaginaActual.Descendientes().OfType<ProductoEnSucursalView>()
                .Single(v => ((ProductoEnSucursalViewModel)v.BindingContext).SucursalNombre == sucursal);
            fila.Boton("Agregar al Carrito").SendClicked();
            await a.Esperar();
            var ventana = Assert.IsType<CantidadDeLaComraDelProductoPage>(a.PaginaActual);
            ventana.Buscar<Entry>().Text = cantidad;
            // The screen is captured before Aceptar closes the window, so callers can check its
            // price line.
            string pantalla = a.Pantalla();
            ventana.Boton("Aceptar").SendClicked();
            await a.Esperar();
            return pantalla;
        }

        /// <summary>La pestaña Carrito; devuelve la pantalla.</summary>
        static async Task<string> AbrirCarrito(Arranque a)
        {
            await Pestana(a, "Carrito");
            Assert.IsType<CarritoDeCompraPage>(a.PaginaActual);
            return a.Pantalla();
        }

        /// <summary>Agrega Atamel (P001) en esas sucursales y envía el pedido desde el carrito.</summary>
        static async Task EnviarPedidoDeAtamel(Arranque a, params (string Sucursal, string Cantidad)[] lineas)
        {
            await AbrirProductoDestacado(a, "P001");
            // Lines are added in the given order, each through its own quantity window, and the
            // cart is opened once at the end.
            foreach (var (sucursal, cantidad) in lineas) await Agregar(a, sucursal, cantidad);
            await AbrirCarrito(a);
            await EnviarElPedidoAceptandoLosDatos(a);
        }

        /// <summary>"Enviar pedido" → Si → datos del comprador tal como vienen → Aceptar → avisos → WhatsApp enviado: Si.</summary>
        static async Task EnviarElPedidoAceptandoLosDatos(Arranque a)
        {
            a.Respuestas.Enqueue("Si");
            EmpresaDelCarrito(a).Boton("Enviar pedido").SendClicked();
            await a.Esperar();
            var datos = Assert.IsType<DatosDelCompradorPage>(a.PaginaActual);
            foreach (var respuesta in new[] { "Aceptar", "Aceptar", "Si" }) a.Respuestas.Enqueue(respuesta);
            datos.Boton("Aceptar").SendClicked();
            await a.Esperar();
        }

        /// <summary>
        /// With several stores only the first is used; the result is null when the cart shows no
        /// store.
        /// </summary>
        static CarritoDeCompraEmpresaView EmpresaDelCarrito(Arranque a) =>
            a.PaginaActual.Descendientes().OfType<CarritoDeCompraEmpresaView>().FirstOrDefault();

        /// <summary>
        /// Single throws when the branch is absent or shown twice.
        /// </summary>
        static CarritoDeCompraSucursalView Sucursal(Arranque a, string nombre) =>
            a.PaginaActual.Descendientes().OfType<CarritoDeCompraSucursalView>()
                .Single(v => ((CarritoDeCompraSucursalViewModel)v.BindingContext).SucursalNombre == nombre);

        /// <summary>
        /// The branch must hold exactly one product line. The product view itself is checked first,
        /// then its descendants, for the first view with a double-tap recognizer.
        /// </summary>
        static View Linea(Arranque a, string sucursal) =>
            Sucursal(a, sucursal).Descendientes().OfType<CarritoDeCompraProductoView>().Single().Descendientes().OfType<View>()
                .Prepend(Sucursal(a, sucursal).Descendientes().OfType<CarritoDeCompraProductoView>().Single()).First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.NumberOfTapsRequired == 2));

        /// <summary>Toca el icono ⊕ (f055), ⊖ (f056) o ✕ (f00d) del renglón de la sucursal.</summary>
        static async Task Icono(Arranque a, string sucursal, string icono)
        {
            // The label text is compared with the icon glyph, and the branch row must hold exactly
            // one such label.
            Sucursal(a, sucursal).Descendientes().OfType<Label>().Single(l => l.Text == icono).Tocar();
            await a.Esperar();
        }

        /// <summary>Usuario → Gestiones administrativas → Pedidos recibidos → el pedido con ese número.</summary>
        static async Task<PedidoRecibidoViewModel> AbrirPedidoRecibido(Arranque a, string numero)
        {
            // Skips the menu when already on the received list, as after going back from a detail.
            if (!(a.PaginaActual is PedidosRecibidosPage))
                await AbrirConsola(a, "Pedidos recibidos");
            var lista = Assert.IsType<PedidosRecibidosPage>(a.PaginaActual).Buscar<CollectionView>();
            // Returns the list's own view model, so callers can watch its flags change after
            // actions on the detail page.
            var pedido = lista.ItemsSource.Cast<PedidoRecibidoViewModel>().Single(x => x.NumeroDeCompra == numero);
            await TocarElemento(a, lista, pedido);
            await a.Esperar();
            Assert.IsType<PedidoRecibidoDetallesPage>(a.PaginaActual);
            return pedido;
        }

        /// <summary>
        /// Reads the stored order row by ClienteCompraId; in these tests ids 1 and 2 match orders
        /// #000001 and #000002.
        /// </summary>
        static System.Text.Json.Nodes.JsonObject Compra(int id) => Prueba.Datos.Buscar("ClienteCompras", "ClienteCompraId", id);
    }
}
