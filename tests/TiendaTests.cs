/*
 * Tests how the app opens on a store and changes it, with each launch run in a fresh copy of the
 * app against a fresh ApiRest and data folder. A Fact builds a Prueba and passes a static async
 * body to Arrancar, which finds that body by name as a static method, so a lambda would not do.
 * Between launches of one Prueba, only what SecureStorage wrote to the data folder carries over.
 * The helpers work on the page in view: they build list cards from their templates, touch them,
 * then await Esperar before checking.
 */
using System.Linq;
using ApiRest;
using System.Threading.Tasks;
using Fenroza.Host;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Fenroza.Views;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace Fenroza.Tests
{
    /// <summary>J1 (abrir la app en una tienda) y J2 (cambiar de tienda).</summary>
    public class TiendaTests
    {
        [Fact]
        public void J1_ElPrimerArranqueEligeLaTiendaYElSiguienteLaAbreConLaSesion()
        {
            // One Prueba serves both launches, so the store picked in the first launch is still
            // stored for the second; disposing it stops the API and deletes the folder.
            using var p = new Prueba();
            p.Arrancar(ElegirLaBodega);
            // Lo que deja un inicio de sesión anterior (otro trabajo): las credenciales en el dispositivo.
            p.Recordar(null, "cliente@fenroza.test", "cliente123");
            // Recordar stored no store id here, so reopening the Bodega relies on the first launch
            // having saved it.
            p.Arrancar(AbreLaBodegaConLaSesion);
        }

        /// <summary>Toca una tienda de la lista como lo haría el usuario (la tarjeta construida desde su plantilla).</summary>
        static async Task TocarTienda(Arranque a, string nombre)
        {
            // Single throws when no store, or more than one, has that name.
            var lista = Assert.IsType<EmpresasPage>(a.PaginaActual).Buscar<CollectionView>();
            var tienda = lista.ItemsSource.Cast<EmpresaViewModel>().Single(e => e.Nombre == nombre);
            // Elemento gives the card the store as its BindingContext, and touching its Frame
            // fires the tap gesture as a finger would.
            lista.Elemento(tienda).Buscar<Frame>().Tocar();
            await a.Esperar();
        }

        /// <summary>El icono redondo de la tienda en la portada → la tienda de ese nombre.</summary>
        internal static async Task CambiarDeTienda(Arranque a, string nombre)
        {
            // The icon is found by its local file name, not by its position on the page.
            var icono = a.PaginaActual.Buscar<CircleImage>(c => c.Source is FileImageSource f && f.File == "tienda.png");
            Assert.True(icono.IsVisible);
            icono.Tocar();
            await a.Esperar();
            await TocarTienda(a, nombre);
        }

        /// <summary>La portada muestra la tienda: título, portada, hashtags, destacados, redes y medios de pago.</summary>
        static void VerPortada(Arranque a, string titulo, string foto, string hashtag, string destacado, int redes, int mediosDePago)
        {
            Assert.Empty(a.Popups.PopupStack);
            var home = Assert.IsType<HomeContent>(a.PaginaActual);
            var vm = TiendaOnlineViewModel.Current;
            Assert.Equal(titulo, home.Title);
            Assert.Contains(vm.FotosDePortada, f => f.Source.ToString().EndsWith(foto));
            var hashtags = home.FindByName<FiltrosDeProductosPorHashtagView>("hashtagsDePortadaView").Buscar<CollectionView>();
            Assert.Contains("#" + hashtag, hashtags.ItemsSource.Cast<object>().Select(h => hashtags.Elemento(h).Buscar<Label>().Text));
            var destacados = home.FindByName<ProductosDestacadosView>("listaDeProductosDestacados").Buscar<CollectionView>();
            Assert.Contains(destacado, destacados.ItemsSource.Cast<object>().Select(d => destacados.Elemento(d).Buscar<Label>().Text));
            // Images whose source is not a Uri become an empty string, so they count as neither a
            // social network nor a payment method.
            var iconos = home.Descendientes().OfType<Image>().Select(i => (i.Source as UriImageSource)?.Uri.ToString() ?? "").ToList();
            Assert.Equal(redes, iconos.Count(u => u.Contains("/redes/")));
            Assert.Equal(mediosDePago, iconos.Count(u => u.Contains("/pagos/")));
        }

        static async Task ElegirLaBodega(Arranque a)
        {
            await TocarTienda(a, "Bodega La Esquina");
            VerPortada(a, "Bodega La Esquina", "portadas/5.png", "bebidas", "Arroz blanco 1 kg", 1, 3);
            var shell = (Shell)a.App.MainPage;
            Assert.Equal(Color.FromHex("#2E7D32"), Shell.GetBackgroundColor(shell.CurrentItem));
            Assert.True(UserSesion.userSesion.IsInvitado);
        }

        static async Task AbreLaBodegaConLaSesion(Arranque a)
        {
            // Waiting first lets startup finish loading the store and the silent sign-in.
            await a.Esperar();
            VerPortada(a, "Bodega La Esquina", "portadas/5.png", "bebidas", "Arroz blanco 1 kg", 1, 3);
            Assert.False(UserSesion.userSesion.IsInvitado);
            Assert.Equal(2, UserSesion.userSesion.ClienteId);
            // The session token must match a row in ApiRest's Sesiones table for client 2, so the
            // sign-in really reached the server.
            Assert.Equal(2, Prueba.Datos.Filas("Sesiones").Single(s => s.Texto("Token") == UserSesion.userSesion.TokenSecurity).Entero("ClienteId"));
        }

        [Fact]
        public void J2_ElIconoDeLaTiendaCambiaAOtra() => Prueba.Ejecutar(1, null, null, CambiarALaBodega);

        static async Task CambiarALaBodega(Arranque a)
        {
            await a.Esperar();
            VerPortada(a, "Farmacia Demo", "portadas/1.png", "medicamentos", "Atamel 500 mg x 20 tabletas", 2, 4);
            // Una región de la Farmacia: la Bodega carga sin ella.
            NavegacionTests.Selector(a).SelectedIndex = 0;
            await a.Esperar();
            await CambiarDeTienda(a, "Bodega La Esquina");
            VerPortada(a, "Bodega La Esquina", "portadas/5.png", "bebidas", "Arroz blanco 1 kg", 1, 3);
            // The switch must reach both the web service and the id stored for the next launch.
            Assert.Equal(2, WebService.EmpresaId);
            Assert.Equal("2", await Xamarin.Essentials.SecureStorage.GetAsync("UltimoEmpresaId"));
        }

        /// <summary>
        /// Each case stores credentials for store 1 that the server is expected to reject.
        /// </summary>
        [Theory]
        [InlineData("cliente@fenroza.test", "otra-clave")]
        [InlineData("pendiente@fenroza.test", "pendiente123")]
        public void CredencialesGuardadasQueNoAutentificanAbrenComoInvitado(string usuario, string password) =>
            Prueba.Ejecutar(1, usuario, password, AbreComoInvitado);

        static async Task AbreComoInvitado(Arranque a)
        {
            await a.Esperar();
            Assert.Empty(a.Popups.PopupStack);
            Assert.Equal("Farmacia Demo", a.PaginaActual.Title);
            Assert.True(UserSesion.userSesion.IsInvitado);
            Assert.Empty(UserSesion.userSesion.Permisos);
            // A failed silent sign-in must leave no session row on the server.
            Assert.Empty(Prueba.Datos.Filas("Sesiones"));
        }
    }
}
