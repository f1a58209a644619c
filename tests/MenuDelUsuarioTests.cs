/*
 * Drives the user menu end to end through the running app and checks both the screens and the rows
 * left in `Prueba.Datos`. Each `[Fact]` either passes a store number, credentials and one async
 * scenario to `Prueba.Ejecutar`, or builds a `Prueba` and calls `Arrancar` twice so the second
 * start sees the state the first one left. Scenarios wait on `Arranque.Esperar` after each tap or
 * click before asserting, and reach menu entries through `PestanaUsuario` and `OpcionDelUsuario`.
 * Searching reuses `NavegacionTests.Buscar`.
 */
using System.Linq;
using System.Text.Json.Nodes;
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
    /// <summary>J25–J30: el menú del usuario completo y lo que abre (favoritos, mensajes, respuestas, enlaces, redes).</summary>
    public class MenuDelUsuarioTests
    {
        const string Cliente = "cliente@fenroza.test", ClaveCliente = "cliente123";

        // ---------------------------------------------------------------- J25

        [Fact]
        public void J25_LaPestanaUsuarioMuestraElMenuCompleto()
        {
            // The same menu is checked twice, first with the client's credentials and then with
            // null ones, which gives the guest menu.
            Prueba.Ejecutar(1, Cliente, ClaveCliente, MenuDelCliente);
            Prueba.Ejecutar(1, null, null, MenuDelInvitado);
        }

        static async Task MenuDelCliente(Arranque a)
        {
            await a.Esperar();
            var menu = await PestanaUsuario(a);
            // A logged-in client expects exactly these eight entries in this order; the spelling
            // must match the data character for character.
            Assert.Equal(new[] { "Siguenos en", "Productos Favoritos", "Mis pedidos", "Envianos un mensaje", "Enlaces de Interes",
                "Cambiar clave de acceso", "Cambiar direccíon de correo", "Registra aquí tu empresa o negocio" }, menu.Opciones().Select(o => o.Nombre));
            var siguenos = menu.Opciones().First();
            // The first entry is the social networks one, and for store 1 it carries two icon URIs
            // under "/redes/".
            Assert.Equal(2, siguenos.SourceIconosVisuales.Count(u => u.Contains("/redes/")));
            // The row is found through the CollectionView bound to `OpcionesMenuDelUsuario`, so
            // this checks what is actually rendered for that item and not only the view model.
            var fila = menu.Buscar<CollectionView>(l => l.ItemsSource == TiendaOnlineViewModel.Current.OpcionesMenuDelUsuario).Elemento(siguenos);
            // Each rendered Image must use a `UriImageSource` whose URIs match
            // `SourceIconosVisuales` in the same order; any other source type makes the cast
            // throw.
            Assert.Equal(siguenos.SourceIconosVisuales, fila.Buscar<MenuDelUsuarioItemIconosVisualesView>().Descendientes().OfType<Image>().Select(i => ((UriImageSource)i.Source).Uri.ToString()));
        }

        static async Task MenuDelInvitado(Arranque a)
        {
            await a.Esperar();
            // A guest only sees the two entries that need no account.
            Assert.Equal(new[] { "Siguenos en", "Enlaces de Interes" }, (await PestanaUsuario(a)).Opciones().Select(o => o.Nombre));
        }

        // ---------------------------------------------------------------- J26

        [Fact]
        public void J26_LosProductosMarcadosConLaEstrellaSonLosFavoritos()
        {
            using var p = new Prueba();
            p.Recordar(1, Cliente, ClaveCliente);
            // The first start marks favourites. The second start runs on the same `Prueba`, with
            // the credentials saved by `Recordar`, and checks that the favourite survives a
            // restart.
            p.Arrancar(MarcarFavoritos);
            p.Arrancar(DestacadoFavoritoAlArrancar);
        }

        /// <summary>
        /// Returns the "labelIsFavorito" label inside a product's icon view; tapping it toggles
        /// that product's favourite state.
        /// </summary>
        static Label Estrella(View producto) => producto.Buscar<ProductoBuscadoIconosView>().FindByName<Label>("labelIsFavorito");

        static async Task MarcarFavoritos(Arranque a)
        {
            await a.Esperar();
            // La estrella de la búsqueda de la portada: el mismo producto entre los destacados la sigue.
            await NavegacionTests.Buscar(a, "atamel");
            var buscados = a.PaginaActual.Buscar<ProductosBuscadosEnHomeView>().Buscar<CollectionView>();
            // The search for "atamel" must return exactly one product, which `Single` enforces.
            // Its star is then tapped.
            Estrella(buscados.Elemento(TiendaOnlineViewModel.Current.ProductosBuscadosEnHome.Single())).Tocar();
            await a.Esperar();
            // The star state is shared: starring P001 from the search results must also mark the
            // same product in the featured list.
            Assert.True(TiendaOnlineViewModel.Current.ProductosDestacados.Single(x => x.Codigo == "P001").IsProductoFavorito);

            var destacados = ((HomeContent)a.PaginaActual).FindByName<ProductosDestacadosView>("listaDeProductosDestacados").Buscar<CollectionView>();
            // `ToList` fixes the set of non-favourite featured products before any tap changes
            // `IsProductoFavorito`, so each one is tapped once.
            foreach (var producto in destacados.ItemsSource.Cast<ProductoBuscadoViewModel>().Where(x => !x.IsProductoFavorito).ToList())
            {
                var estrella = Estrella(destacados.Elemento(producto));
                Assert.True(estrella.IsVisible);
                estrella.Tocar();
                await a.Esperar();
            }
            // Only the rows of client 2 in store 1 are counted. The expected pair means P009 was
            // the only featured product still unstarred after P001.
            Assert.Equal(new[] { "P001", "P009" }, Prueba.Datos.Filas("Favoritos").Where(f => f.Entero("ClienteId") == 2 && f.Entero("EmpresaId") == 1)
                .Select(f => f.Texto("Codigo")).OrderBy(c => c));

            var pagina = Assert.IsType<ProductosFavoritos>(await OpcionDelUsuario(a, "Productos Favoritos"));
            // The page wording depends on the count: two favourites give the plural sentence, one
            // gives the singular sentence checked further down.
            Assert.Contains("2 productos en su lista de favoritos", a.Pantalla());
            var productos = pagina.Descendientes().OfType<ProductoBuscadoView>().ToList();
            Assert.Equal(new[] { "Atamel 500 mg x 20 tabletas", "Protector solar FPS 50 120 ml" },
                productos.Select(p => ((ProductoBuscadoViewModel)p.BindingContext).Nombre).OrderBy(n => n));

            Estrella(productos.Single(p => ((ProductoBuscadoViewModel)p.BindingContext).Codigo == "P001")).Tocar();
            await a.Esperar();
            // Unstarring on the favourites page deletes the row at once: the whole table must now
            // hold a single row, P009.
            Assert.Equal("P009", Prueba.Datos.Filas("Favoritos").Single().Texto("Codigo"));
            Assert.Contains("Un solo producto en su lista de favoritos", a.Pantalla());
            // Going back and reopening the option proves the singular count comes from stored data
            // and not from the page that was just edited.
            await a.Atras();
            Assert.IsType<ProductosFavoritos>(await OpcionDelUsuario(a, "Productos Favoritos"));
            Assert.Contains("Un solo producto en su lista de favoritos", a.Pantalla());
        }

        /// <summary>Los destacados de un arranque que ingresa con las credenciales guardadas traen sus favoritos.</summary>
        static Task DestacadoFavoritoAlArrancar(Arranque a)
        {
            // This runs on the second start with no waiting, so the featured list must already
            // carry P009's favourite state as soon as the app is up.
            Assert.True(TiendaOnlineViewModel.Current.ProductosDestacados.Single(x => x.Codigo == "P009").IsProductoFavorito);
            return Task.CompletedTask;
        }

        // ---------------------------------------------------------------- J27

        [Fact]
        public void J27_ElMensajeLlegaALaTiendaAbierta() => Prueba.Ejecutar(2, Cliente, ClaveCliente, EnviarMensaje);

        /// <summary>
        /// Fills the message form on the current page, which must be `EnviarMensajeContent`,
        /// presses send and waits. The picker index is zero-based, and the page is returned for
        /// further checks.
        /// </summary>
        static async Task<EnviarMensajeContent> Escribir(Arranque a, int tipo, string asunto, string descripcion)
        {
            var pagina = Assert.IsType<EnviarMensajeContent>(a.PaginaActual);
            pagina.FindByName<Picker>("tipoDeMensaje").SelectedIndex = tipo;
            pagina.FindByName<Entry>("asunto").Text = asunto;
            pagina.FindByName<Editor>("descripcion").Text = descripcion;
            pagina.FindByName<Button>("buttonEnviarMensaje").SendClicked();
            await a.Esperar();
            return pagina;
        }

        static async Task EnviarMensaje(Arranque a)
        {
            await a.Esperar();
            await OpcionDelUsuario(a, "Envianos un mensaje");
            // This runs in store 2. Picker index 1 is expected to be stored as TipoId 2, next to
            // store 2 and client 2 in the assert below.
            await Escribir(a, 1, "Pago móvil", "¿Aceptan pago móvil los domingos?");
            Assert.Equal("Exito: Su mensaje ha sido enviado. Le responderemos a la brevedad posible.", a.Alertas.Last());
            // A successful send closes the form and returns to the user menu.
            Assert.IsType<MenuDelUsuarioPage>(a.PaginaActual);
            var mensaje = Prueba.Datos.Filas("ReclamosOrSugerencias").Last();
            Assert.Equal((2, 2, 2, "Pago móvil", "¿Aceptan pago móvil los domingos?", false),
                (mensaje.Entero("EmpresaId"), mensaje.Entero("ClienteId"), mensaje.Entero("TipoId"), mensaje.Texto("Asunto"), mensaje.Texto("Descripcion"), mensaje.Bool("IsRespondido")));
        }

        [Fact]
        public void MensajeSinAsuntoOSegundoDelDiaNoSeGuarda() => Prueba.Ejecutar(1, Cliente, ClaveCliente, MensajesRechazados);

        static async Task MensajesRechazados(Arranque a)
        {
            await a.Esperar();
            await OpcionDelUsuario(a, "Envianos un mensaje");
            await Escribir(a, 0, "", "Falta el asunto");
            Assert.Equal("Disculpa: Debe indicar un asunto para el mensaje que deseas enviar", a.Alertas.Last());
            // The empty subject is refused before saving, so the table still holds only the one
            // row it started with.
            Assert.Single(Prueba.Datos.Filas("ReclamosOrSugerencias"));

            await Escribir(a, 0, "Demora", "El pedido tardó dos horas.");
            // The successful send at the line above returned to the menu, so the form must be
            // opened again.
            await OpcionDelUsuario(a, "Envianos un mensaje");
            await Escribir(a, 0, "Otra vez", "Segundo mensaje del día.");
            Assert.Equal("Disculpa: Solo se permite enviar un solo mensaje por día. Intente nuevamente mañana.", a.Alertas.Last());
            // The first valid message of the day added a row, giving two. The second one on the
            // same day is refused and the count stays at two.
            Assert.Equal(2, Prueba.Datos.Filas("ReclamosOrSugerencias").Count);
        }

        // ---------------------------------------------------------------- J28

        [Fact]
        public void J28_LaRespuestaRecibidaSeCalificaYNoVuelveASalir()
        {
            using var p = new Prueba();
            // Seeds an answered message for client 2 in store 1 with `TipoDeCalificacionId` 0, so
            // it is waiting for a rating when the app starts.
            Prueba.Datos.Agregar("ReclamosOrSugerencias", new JsonObject
            {
                ["ReclamoOrSugerenciaId"] = 2, ["EmpresaId"] = 1, ["ClienteId"] = 2, ["TipoId"] = 1,
                ["Asunto"] = "Pedido incompleto", ["Descripcion"] = "Faltó un producto en mi pedido.",
                ["MensajeFechaAndHora"] = "2024-06-01 10:00:00", ["IsRespondido"] = true,
                ["Respuesta"] = "Le enviamos el producto que faltaba.", ["RespondidoPor"] = "Admin Demo",
                ["RespondidoFecha"] = "2024-06-02 09:00:00", ["TipoDeCalificacionId"] = 0
            });
            p.Recordar(1, Cliente, ClaveCliente);
            p.Arrancar(CalificarRespuesta);
            p.Arrancar(SinRespuestasPorCalificar);
        }

        static async Task CalificarRespuesta(Arranque a)
        {
            await a.Esperar();
            // The pending answer is expected to open as the current page straight after startup.
            var ventana = Assert.IsType<RespuestaRecibidaDelMensajeEnviadoView>(a.PaginaActual);
            Assert.Contains("Le enviamos el producto que faltaba.", a.Pantalla());
            var estrellas = ventana.Descendientes().OfType<CalificacionEstrellaView>().ToList();
            Assert.Equal(5, estrellas.Count);
            // Tapping the label of the last of the five stars picks the highest rating.
            estrellas.Last().Buscar<Label>().Tocar();
            await a.Esperar();
            // "Si" is queued before the click so that it is ready for the dialog raised during the
            // send.
            a.Respuestas.Enqueue("Si");
            ventana.Boton("Enviar calificación").SendClicked();
            await a.Esperar();
            Assert.Equal("Gracias: Su calificación ha sido enviada.", a.Alertas.Last());
            Assert.Empty(a.Popups.PopupStack);
            // The stored rating id is resolved through `TiposDeCalificaciones`; with the fifth
            // star it must name "Excelente".
            Assert.Equal("Excelente", Prueba.Datos.Buscar("TiposDeCalificaciones", "Id",
                Prueba.Datos.Buscar("ReclamosOrSugerencias", "ReclamoOrSugerenciaId", 2).Entero("TipoDeCalificacionId")).Texto("Nombre"));
        }

        static async Task SinRespuestasPorCalificar(Arranque a)
        {
            await a.Esperar();
            // Once rated, the answer no longer comes up on startup, and the app lands on the home
            // page with no popup.
            Assert.Empty(a.Popups.PopupStack);
            Assert.IsType<HomeContent>(a.PaginaActual);
        }

        // ---------------------------------------------------------------- J29, J30

        [Fact]
        public void J29_LosEnlacesDeInteresDeLaTiendaSeAbren() => Prueba.Ejecutar(1, null, null, AbrirEnlace);

        static async Task AbrirEnlace(Arranque a)
        {
            await a.Esperar();
            // This runs in store 1 as a guest. Its links are listed, while "Recetas con harina de
            // maíz", which is not among them, must not appear.
            var pagina = Assert.IsType<EnlacesDeInteresPage>(await OpcionDelUsuario(a, "Enlaces de Interes"));
            Assert.Contains("Uso responsable de medicamentos", a.Pantalla());
            Assert.Contains("Calendario de vacunación", a.Pantalla());
            Assert.DoesNotContain("Recetas con harina de maíz", a.Pantalla());
            // Tapping the Frame of the last link must open exactly one URI, the one this store's
            // data gives for it.
            pagina.Descendientes().OfType<EnlaceDeInteresView>().Last().Buscar<Frame>().Tocar();
            Assert.Equal("https://www.paho.org/es", a.UrisAbiertas.Single().ToString());
        }

        [Fact]
        public void J30_LasRedesSocialesDeLaTiendaSeAbren() => Prueba.Ejecutar(2, null, null, AbrirRedSocial);

        static async Task AbrirRedSocial(Arranque a)
        {
            await a.Esperar();
            var pagina = Assert.IsType<RedesSocialesPage>(await OpcionDelUsuario(a, "Siguenos en"));
            var redes = pagina.Descendientes().OfType<RedSocialButtonView>().ToList();
            // Store 2 has a single social network, Instagram, which `Assert.Single` enforces
            // before its Frame is tapped.
            Assert.Equal("Instagram", Assert.Single(redes).Buscar<Label>().Text);
            redes[0].Buscar<Frame>().Tocar();
            Assert.Equal("https://instagram.com/bodegalaesquina", a.UrisAbiertas.Single().ToString());
        }
    }
}
