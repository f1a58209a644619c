/*
 * Exercises browsing the store through the running app: shared links, sharing the store, payment
 * methods, social networks, regions of branches, the home search, hashtag lists, a product across
 * branches and similar products. Scenarios run through `Prueba.Ejecutar` or a `Prueba` with one or
 * more `Arrancar` calls. They act on views, wait with `Arranque.Esperar` and check screen text,
 * `WebService` state, the device action log and rows in `Prueba.Datos`. `Buscar` and `Selector`
 * are internal, so other test classes can use them. Region changes rely on
 * `TiendaTests.CambiarDeTienda`.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using ApiRest;
using Fenroza.CustomControls;
using Fenroza.Host;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Fenroza.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Fenroza.Tests
{
    /// <summary>Navegar por la tienda: J3–J11 de JOBS.md.</summary>
    public class NavegacionTests
    {
        const string Admin = "admin@fenroza.test", Clave = "admin123";

        // ---------------------------------------------------------------- J3 enlace compartido

        [Fact]
        public void J3_UnEnlaceDeProductoAbreLaTiendaYElProducto() =>
            Prueba.Ejecutar(EnlaceDeProducto, "https://tienda.example/app?acctionName=producto&empresaId=1&productoCodigo=P004");

        static Task EnlaceDeProducto(Arranque a)
        {
            // The link must go straight to the product page: no popup is open, and the store comes
            // from the link.
            Assert.Empty(a.Popups.PopupStack);
            Assert.Equal(1, WebService.EmpresaId);
            var pagina = Assert.IsType<ProductoEnSucursalesContent>(a.PaginaActual);
            Assert.Equal("Amoxicilina 500 mg x 21 cápsulas", pagina.Title);
            Assert.Contains("Farmacia Demo Sede Centro", a.Pantalla());
            // Once the product page is open, the pending deep link is expected to hold no value.
            Assert.Equal("", WebService.DeepLink);
            return Task.CompletedTask;
        }

        [Fact]
        public void J3_UnEnlaceDeTiendaAbreEsaTiendaYQuedaElegida()
        {
            using var p = new Prueba();
            // The first start follows a link to store 2. The second start has no link, yet must
            // still open store 2, so the choice made by the link is kept across starts.
            p.Arrancar(EnLaTiendaDelEnlace, "https://tienda.example/app?acctionName=tienda&empresaId=2");
            p.Arrancar(EnLaTiendaDelEnlace);
        }

        static Task EnLaTiendaDelEnlace(Arranque a)
        {
            Assert.Empty(a.Popups.PopupStack);
            Assert.Equal(2, WebService.EmpresaId);
            Assert.IsType<HomeContent>(a.PaginaActual);
            Assert.Equal("Bodega La Esquina", TiendaOnlineViewModel.Current.TitleHome);
            return Task.CompletedTask;
        }

        // ---------------------------------------------------------------- J4 compartir la tienda

        [Fact]
        public void J4_CompartirLaTienda() => Prueba.Ejecutar(1, null, null, CompartirTienda);

        static async Task CompartirTienda(Arranque a)
        {
            // The home page has exactly one toolbar item, the share command.
            a.PaginaActual.ToolbarItems.Single().Command.Execute(null);
            await a.Esperar();
            // Device actions are logged as text with a prefix; exactly one entry must be a share,
            // and it must carry the store link and the store name.
            var compartido = AccionesDelDispositivo.Lista.Single(x => x.StartsWith("[compartir]"));
            Assert.Contains("app?acctionName=tienda&empresaId=1", compartido);
            Assert.Contains("Farmacia Demo", compartido);
        }

        // ---------------------------------------------------------------- J5 medios de pago

        [Fact]
        public void J5_UnMedioDePagoMuestraSusCuentas() => Prueba.Ejecutar(1, null, null, MedioDePago);

        static async Task MedioDePago(Arranque a)
        {
            // Several views can be bound to the same payment method. Only one with gesture
            // recognizers is tappable, so that is the one picked.
            var icono = a.PaginaActual.Descendientes().OfType<View>()
                .First(v => v.BindingContext is MedioDePagoAceptadoViewModel m && m.Nombre == "Transferencia bancaria" && v.GestureRecognizers.Count > 0);
            icono.Tocar();
            await a.Esperar();

            // The details open as the only popup and show the account number of that method.
            Assert.IsType<DetallesDelMedioDePagoAceptadoPage>(a.Popups.PopupStack.Single());
            var pantalla = a.Pantalla();
            Assert.Contains("Transferencia bancaria", pantalla);
            Assert.Contains("0102-0123-45-0000012345", pantalla);
        }

        // ---------------------------------------------------------------- J6 redes sociales

        [Fact]
        public void J6_UnaRedSocialAbreSuDireccion() => Prueba.Ejecutar(1, null, null, RedSocial);

        static async Task RedSocial(Arranque a)
        {
            // Social icons are found by their binding context. Store 1 has two, and the second one
            // is Instagram.
            var iconos = a.PaginaActual.Descendientes().OfType<Image>().Where(i => i.BindingContext is RedSocialButtonViewModel).ToList();
            Assert.Equal(2, iconos.Count);
            iconos[1].Tocar();
            await a.Esperar();
            Assert.Equal("https://instagram.com/farmaciademo", a.UrisAbiertas.Single().ToString());
        }

        // ---------------------------------------------------------------- J7 región de sucursales

        [Fact]
        public void J7_LaRegionElegidaSeGuardaYVuelveAlArrancar()
        {
            using var p = new Prueba();
            // The administrator's credentials are saved so both starts log in as client 1.
            p.Recordar(1, Admin, Clave);
            // La Bodega con dos regiones, como la Farmacia.
            Prueba.Datos.Agregar("EmpresaGrupos", new JsonObject { ["Id"] = 4, ["EmpresaId"] = 2, ["Nombre"] = "Oriente" });
            // First the region is chosen in each store. The second start then checks the regions
            // are restored, and after each start the stored rows are checked.
            p.Arrancar(ElegirRegion);
            RegionesGuardadas();
            p.Arrancar(RegionRecordada);
            RegionesGuardadas();
        }

        /// <summary>Lo que ApiRest guarda para el administrador: Zulia en la Farmacia, Oriente en la Bodega.</summary>
        static void RegionesGuardadas()
        {
            // Every row belongs to client 1. There must be exactly one row per store, (store 1,
            // group 2) and (store 2, group 4), however many times the stores are switched.
            var filas = Prueba.Datos.Filas("UltimosGruposSeleccionados");
            Assert.All(filas, f => Assert.Equal(1, f.Entero("ClienteId")));
            Assert.Equal(new[] { (1, 2), (2, 4) }, filas.Select(f => (f.Entero("EmpresaId"), f.Entero("EmpresaGrupoId"))).OrderBy(f => f));
        }

        /// <summary>
        /// Reads the region picker from the Shell flyout header. It throws if `MainPage` is not a
        /// Shell or the header is of another type.
        /// </summary>
        internal static Picker Selector(Arranque a) =>
            ((AppShellFlyoutHeader)((Shell)a.App.MainPage).FlyoutHeader).FindByName<Picker>("gruposDeEmpresas");

        static async Task ElegirRegion(Arranque a)
        {
            var selector = Selector(a);
            // The picker's parent must be visible because store 1 has more than one region.
            Assert.True(((View)selector.Parent).IsVisible);
            var grupos = selector.ItemsSource.Cast<EmpresaGrupo>().ToList();
            Assert.Equal(new[] { "Caracas", "Zulia" }, grupos.Select(g => g.Nombre));
            // Before any choice, nothing is selected.
            Assert.Null(selector.SelectedItem);

            // Index 1 is Zulia, which is group 2 in `WebService`.
            selector.SelectedIndex = 1;
            await a.Esperar();
            Assert.Equal(2, WebService.EmpresaGrupoId);

            await TiendaTests.CambiarDeTienda(a, "Bodega La Esquina");
            // After switching to the Bodega, the picker lists the seeded Oriente next to
            // Principal, and index 1 selects group 4.
            Assert.Equal(new[] { "Principal", "Oriente" }, Selector(a).ItemsSource.Cast<EmpresaGrupo>().Select(g => g.Nombre));
            Selector(a).SelectedIndex = 1;
            await a.Esperar();
            Assert.Equal(4, WebService.EmpresaGrupoId);
        }

        /// <summary>Cada tienda vuelve con su región, en tres idas y vueltas.</summary>
        static async Task RegionRecordada(Arranque a)
        {
            // The second start opens in the Bodega, the last store chosen, with its own region
            // already selected.
            VerRegion(a, "Oriente", 4);
            // Each round trip must bring back the region saved for that store, with no choice
            // repeated.
            for (int vuelta = 0; vuelta < 3; vuelta++)
            {
                await TiendaTests.CambiarDeTienda(a, "Farmacia Demo");
                VerRegion(a, "Zulia", 2);
                await TiendaTests.CambiarDeTienda(a, "Bodega La Esquina");
                VerRegion(a, "Oriente", 4);
            }
        }

        static void VerRegion(Arranque a, string region, int grupoId)
        {
            // With no selection the null-conditional yields null, so the assert fails instead of
            // throwing.
            Assert.Equal(region, ((EmpresaGrupo)Selector(a).SelectedItem)?.Nombre);
            Assert.Equal(grupoId, WebService.EmpresaGrupoId);
        }

        [Fact]
        public void J7_LaRegionLimitaLosProductosALasSucursalesDelGrupo() => Prueba.Ejecutar(1, null, null, RegionEnLaBusqueda);

        static async Task RegionEnLaBusqueda(Arranque a)
        {
            // This run has no credentials. Choosing Zulia still limits the search to that region's
            // branches.
            Selector(a).SelectedIndex = 1;
            await a.Esperar();
            await Buscar(a, "amoxicilina");
            // Amoxicilina has no branch in Zulia, so the search is empty and the no-result dialog
            // is shown.
            Assert.Empty(TiendaOnlineViewModel.Current.ProductosBuscadosEnHome);
            Assert.Contains(a.Dialogos.Mensajes, m => m.Contains("no genero ningún resultado"));

            await Buscar(a, "atamel");
            var sucursales = TiendaOnlineViewModel.Current.ProductosBuscadosEnHome.Single().Sucursales;
            Assert.Equal("Farmacia Demo Maracaibo", sucursales.Single().SucursalNombre);
            // Even without logging in, exactly one selected region row is stored, holding group 2.
            Assert.Equal(2, Prueba.Datos.Filas("UltimosGruposSeleccionados").Single().Entero("EmpresaGrupoId"));
        }

        // ---------------------------------------------------------------- J8 buscador de la portada

        internal static async Task Buscar(Arranque a, string texto)
        {
            // The text is set on the page's SearchBar, and the search is triggered as the keyboard
            // search key would do it.
            var barra = a.PaginaActual.Buscar<SearchBar>();
            barra.Text = texto;
            ((ISearchBarController)barra).OnSearchButtonPressed();
            await a.Esperar();
        }

        [Fact]
        public void J8_BuscarEnLaPortadaConSugerencias() => Prueba.Ejecutar(1, null, null, BuscarEnPortada);

        static async Task BuscarEnPortada(Arranque a)
        {
            var tienda = TiendaOnlineViewModel.Current;
            // A query without an accent must match accented names and a brand such as Atamel, in
            // this order.
            await Buscar(a, "acetaminofen");
            Assert.Equal(new[] { "Acetaminofén Genven 500 mg x 10 tabletas", "Atamel 500 mg x 20 tabletas", "Teragrip x 10 sobres" },
                tienda.ProductosBuscadosEnHome.Select(x => x.Nombre));
            Assert.True(tienda.IsVisibleProductosBuscadosEnHome);

            // A misspelt query returns no products but offers a single suggestion; tapping its
            // Grid runs that suggestion and hides the suggestions panel.
            await Buscar(a, "ibuprofeo");
            Assert.Empty(tienda.ProductosBuscadosEnHome);
            Assert.True(tienda.IsVisibleQuizasQuisisteBuscar);
            var lista = a.PaginaActual.Buscar<QuizasQuisisteBuscarView>().Buscar<CollectionView>();
            var sugerencia = tienda.BusquedasSugeridas.Single();
            Assert.Equal("Ibuprofeno 400 mg x 10 tabletas", sugerencia.Busqueda);

            lista.Elemento(sugerencia).Buscar<Grid>().Tocar();
            await a.Esperar();
            Assert.Equal("Ibuprofeno 400 mg x 10 tabletas", tienda.ProductosBuscadosEnHome.Single().Nombre);
            Assert.False(tienda.IsVisibleQuizasQuisisteBuscar);
        }

        [Fact]
        public void J8_SinResultadoAvisaYSeAnotaParaLaEmpresa() => Prueba.Ejecutar(1, null, null, SinResultado);

        static async Task SinResultado(Arranque a)
        {
            await Buscar(a, "zapatos");
            // Both spellings show the no-result dialog, so it appears twice.
            await Buscar(a, "Zapatos");
            Assert.Equal(2, a.Dialogos.Mensajes.Count(m => m.Contains("Disculpa, su busqueda no genero ningún resultado")));
            Assert.Empty(TiendaOnlineViewModel.Current.ProductosBuscadosEnHome);

            await Buscar(a, "ibuprofeo");
            var filas = Prueba.Datos.Filas("BusquedasSinResultados");
            // "zapatos" and "Zapatos" share one row with Cantidad 2, so the stored text is matched
            // without regard to case.
            Assert.Equal(2, filas.Single(f => f.Texto("Texto") == "zapatos").Entero("Cantidad"));
            // A misspelt query that only produced a suggestion is still recorded as a search
            // without results.
            Assert.Equal(1, filas.Single(f => f.Texto("Texto") == "ibuprofeo").Entero("Cantidad"));
            Assert.All(filas, f => Assert.Equal(1, f.Entero("EmpresaId")));
        }

        // ---------------------------------------------------------------- J9 productos por hashtag

        static async Task<ProductosFiltradosPorHashtag> AbrirHashtag(Arranque a, string nombre)
        {
            var lista = a.PaginaActual.Buscar<FiltrosDeProductosPorHashtagView>().Buscar<CollectionView>();
            // The hashtag is matched on its display name with the leading "#". `Single` fails if
            // the name is missing or repeated.
            var hashtag = lista.ItemsSource.Cast<FiltroHashtagViewModel>().Single(h => h.NombreConHashtag == "#" + nombre);
            lista.Elemento(hashtag).Buscar<Frame>().Tocar();
            await a.Esperar();
            // The tapped hashtag must open `ProductosFiltradosPorHashtag`, which is returned for
            // the caller's checks.
            return Assert.IsType<ProductosFiltradosPorHashtag>(a.PaginaActual);
        }

        /// <summary>
        /// The codes are sorted so the asserts do not depend on the display order of the results.
        /// </summary>
        static string[] Codigos(BuscadorDeProductosContent pagina) =>
            pagina.resultadoDeLaBusqueda.Productos.Select(x => x.Codigo).OrderBy(c => c).ToArray();

        [Fact]
        public void J9_UnHashtagListaSusProductosYUnaSubLineaLosFiltra() => Prueba.Ejecutar(1, null, null, ProductosPorHashtag);

        static async Task ProductosPorHashtag(Arranque a)
        {
            var pagina = await AbrirHashtag(a, "medicamentos");
            Assert.Equal("#medicamentos", pagina.Title);
            // `ProductosFiltradosPorHashtag` is passed where a `BuscadorDeProductosContent` is
            // taken. The hashtag lists six products, and the count text agrees.
            Assert.Equal(new[] { "P001", "P002", "P003", "P004", "P005", "P006" }, Codigos(pagina));
            Assert.Contains("6 productos con el hashtag #medicamentos", a.Pantalla());

            var chips = pagina.Descendientes().OfType<FitroPorSubLineaView>().ToList();
            Assert.Equal(new[] { "Todas", "Analgésicos", "Antigripales y antialérgicos", "Antibióticos" },
                chips.Select(c => c.Buscar<Label>().Text));
            // `chips[2]` is "Antigripales y antialérgicos"; it narrows the list to P005 and P006
            // and updates the count text.
            chips[2].Buscar<Frame>().Tocar();
            await a.Esperar();
            Assert.Equal(new[] { "P005", "P006" }, Codigos(pagina));
            Assert.Contains("2 productos con el hashtag #medicamentos", a.Pantalla());
            // After opening the hashtag and tapping one sub-line, the hashtag's view counter is
            // expected to read 2.
            Assert.Equal(2, Prueba.Datos.Buscar("Hashtags", "Id", 1).Entero("ContViews"));
        }

        // ---------------------------------------------------------------- J10 un producto en sus sucursales

        [Fact]
        public void J10_ElProductoEnSusSucursales()
        {
            using var p = new Prueba();
            // The sheet data is edited before the start so the requirement text can be found on
            // the product page.
            Prueba.Datos.Buscar("Fichas", "Id", 1)["Requisitos"] = "Mayores de 12 años.";
            p.Recordar(1, Admin, Clave);
            p.Arrancar(ProductoEnSucursales);
        }

        static async Task ProductoEnSucursales(Arranque a)
        {
            var destacados = a.PaginaActual.Buscar<ProductosDestacadosView>().Buscar<CollectionView>();
            var atamel = destacados.ItemsSource.Cast<ProductoBuscadoViewModel>().Single(x => x.Codigo == "P001");
            // Tapping the featured P001 opens the product in its branches.
            destacados.Elemento(atamel).Buscar<Frame>().Tocar();
            await a.Esperar();

            var pagina = Assert.IsType<ProductoEnSucursalesContent>(a.PaginaActual);
            var pantalla = a.Pantalla();
            Assert.Contains("Analgésico y antipirético", pantalla);
            Assert.Contains("Mayores de 12 años.", pantalla);
            var filas = pagina.FindByName<StackLayout>("sucursales").Children.Cast<ProductoEnSucursalView>().ToList();
            var modelos = filas.Select(f => (ProductoEnSucursalViewModel)f.BindingContext).ToList();
            // Three branches are listed, and in this data their order matches rising prices: 3.5,
            // 3.55 and 3.6.
            Assert.Equal(new[] { "Farmacia Demo Sede Centro", "Farmacia Demo Maracaibo", "Farmacia Demo Sede Este" }, modelos.Select(m => m.SucursalNombre));
            Assert.Equal(new[] { 3.5m, 3.55m, 3.6m }, modelos.Select(m => m.ProductoBuscadoSucursal.Precio));
            // The first row's price and stock text, which depends on the user's session, must
            // appear on screen.
            Assert.Contains(modelos[0].PrecioAndStockCondicionadoConUserSesion, pantalla);
            // The first row is expected to have the background color `#E3F2FD`.
            Assert.Equal(Color.FromHex("#E3F2FD"), filas[0].Buscar<Frame>().BackgroundColor);

            // The LightCyan Frame in the second row opens the map; the log must end with that
            // branch's coordinates.
            filas[1].Descendientes().OfType<Frame>().First(f => f.BackgroundColor == Color.LightCyan).Tocar();
            await a.Esperar();
            Assert.Contains("[mapa] 10.6666,-71.6124", AccionesDelDispositivo.Lista.Last());

            // The single toolbar item shares a product link, with store 1 and code P001.
            pagina.ToolbarItems.Single().Command.Execute(null);
            await a.Esperar();
            Assert.Contains("app?acctionName=producto&empresaId=1&productoCodigo=P001", AccionesDelDispositivo.Lista.Last());

            // The first row's tap command is run directly. It must open the quantity popup as the
            // only popup.
            filas[0].Buscar<Frame>().GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
            await a.Esperar();
            Assert.IsType<CantidadDeLaComraDelProductoPage>(a.Popups.PopupStack.Single());
        }

        // ---------------------------------------------------------------- J11 productos similares

        [Fact]
        public void J11_LosSimilaresTienenElMismoGenerico() => Prueba.Ejecutar(1, null, null, Similares);

        static async Task Similares(Arranque a)
        {
            var hashtag = await AbrirHashtag(a, "ofertas");
            // The P001 card is taken from the hashtag page's product view list by its code.
            var tarjeta = (ProductoBuscadoView)hashtag.ListaProductoBuscadoView["P001"];
            var boton = tarjeta.Buscar<ButtonSimilares>();
            // The button text is expected to read "Similares: 1".
            Assert.Equal("Similares: 1", boton.Text);
            boton.SendClicked();
            await a.Esperar();

            var similares = Assert.IsType<BuscadorDeProductosContent>(a.PaginaActual);
            Assert.Equal("Productos similares", similares.Title);
            // The similar-products page lists P001 and P002, which share the generic
            // 'Acetaminofén'.
            Assert.Equal(new[] { "P001", "P002" }, Codigos(similares));
            Assert.Contains("2 productos que contienen la palabra 'Acetaminofén'", a.Pantalla());
        }
    }
}
