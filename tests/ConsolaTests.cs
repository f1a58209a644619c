/*
 * Drives the administration console and the admin icons on product cards through the running app,
 * then checks both what the screens show and the rows left in the shared test store Prueba.Datos.
 * Each scenario is an async method taking an Arranque. It runs either once through Prueba.Ejecutar
 * or as successive app starts on one Prueba, where a later start sees the rows and the process
 * environment the earlier one left. Screens are driven by setting control values and firing clicks
 * or taps, then awaiting a.Esperar so pending work settles before asserting. Dialog answers are
 * queued on a.Respuestas before the action that raises them, and shown alerts are read back from
 * a.Alertas.
 */
using System;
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
    /// <summary>La consola de administración (Usuario → "Gestiones administrativas") y los iconos de administración de las tarjetas: J33–J39.</summary>
    public class ConsolaTests
    {
        /// <summary>
        /// Credentials handed to Prueba.Ejecutar or Recordar for the account whose full console and
        /// card icons these tests exercise; the restricted cases use the other customer account
        /// instead.
        /// </summary>
        const string Admin = "admin@fenroza.test", Clave = "admin123";

        // ---------------------------------------------------------------- J33

        [Fact]
        public void J33_LaConsolaListaUnaOpcionPorPermiso()
        {
            // The first run starts as a guest with null credentials, so the scenario can change
            // the stored last company before it logs in by itself.
            Prueba.Ejecutar(1, null, null, ConsolaDelAdministrador);

            using var prueba = new Prueba();
            // Grants permission ids 15 and 13 before the app starts; ConsolaConDosPermisos passes
            // only if those two ids yield exactly the two options it lists, in that order.
            Prueba.Datos.AsignarPermisos(2, 1, new[] { 15, 13 });
            // Remembered credentials make the start log in silently, so the scenario below opens
            // the console without an explicit login.
            prueba.Recordar(1, "cliente@fenroza.test", "cliente123");
            prueba.Arrancar(ConsolaConDosPermisos);
        }

        /// <summary>Ingresa en la Farmacia tras abrir la Bodega la última vez: la consola tiene los permisos de la tienda abierta.</summary>
        static async Task ConsolaDelAdministrador(Arranque a)
        {
            // Set before logging in, so the login picks up company 2 as the last opened one.
            Prueba.Datos.Buscar("Clientes", "ClienteId", 1)["UltimaEmpresaId"] = 2;
            await CuentaTests.Ingresar(a, Admin, Clave);
            var consola = await AbrirConsola(a);
            // Assert.Equal on sequences checks order as well as content: fourteen options, one per
            // permission the account holds in that company.
            Assert.Equal(new[]
            {
                "Modificar registro de empresa", "Líneas y sub-líneas", "Fichas de productos y servicios",
                "Inventario de productos y servicios", "Pedidos recibidos", "Pagos recibidos", "Inter-empresas",
                "Fotos de portada", "Hashtags de portada", "Reclamos y sugerencias", "Facturar pedidos",
                "Despacho de pedidos", "Busquedas sin resultados", "Asignación de permisos"
            }, consola.Opciones().Select(o => o.Nombre));
        }

        static async Task ConsolaConDosPermisos(Arranque a)
        {
            // No login step here, because the remembered credentials already opened the session.
            var consola = await AbrirConsola(a);
            Assert.Equal(new[] { "Líneas y sub-líneas", "Fichas de productos y servicios" }, consola.Opciones().Select(o => o.Nombre));
        }

        // ---------------------------------------------------------------- J34

        [Fact]
        public void J34_LineasYSubLineas() => Prueba.Ejecutar(1, Admin, Clave, LineasYSubLineas);

        static async Task LineasYSubLineas(Arranque a)
        {
            await AbrirConsola(a, "Líneas y sub-líneas");
            var lineas = Assert.IsType<GestionLineasPage>(a.PaginaActual);
            // Opens the empty line form; Llenar then types the code and name and presses save.
            lineas.Boton("Agregar nueva linea").SendClicked();
            await a.Esperar();
            await Llenar(a, "Agregar nueva línea", "04", "Bebés");
            // Saving returns to the same list page instance, not a new one.
            Assert.Same(lineas, a.PaginaActual);
            var linea = Prueba.Datos.Filas("Lineas").Single(l => l.Texto("Nombre") == "Bebés");
            // The new line belongs to company 1 and starts active.
            Assert.Equal((1, "04", true), (linea.Entero("EmpresaId"), linea.Texto("Codigo"), linea.Bool("IsActiva")));
            // Line views are labelled "code - name", so "04 - Bebés" finds the line just created;
            // the view is kept for the sub-line and edit steps below.
            var vista = lineas.Buscar<GestionLineaView>(v => v.Buscar<Label>().Text == "04 - Bebés");

            vista.Boton("Sub-líneas").SendClicked();
            await a.Esperar();
            var subLineas = Assert.IsType<GestionSubLineasPage>(a.PaginaActual);
            subLineas.Boton("Agregar nueva sub-línea").SendClicked();
            await a.Esperar();
            await Llenar(a, "Agregar nueva sub-línea", "0401", "Pañales");
            Assert.Same(subLineas, a.PaginaActual);
            Assert.Contains(subLineas.Descendientes().OfType<Label>(), l => l.Text == "0401 - Pañales");
            var subLinea = Prueba.Datos.Filas("SubLineas").Single(s => s.Texto("Nombre") == "Pañales");
            // The sub-line row must point at the id of the line created above and keep its own
            // four-character code.
            Assert.Equal((linea.Entero("Id"), "0401"), (subLinea.Entero("LineaId"), subLinea.Texto("Codigo")));
            // Back to the lines page so the same line view can be tapped for editing.
            await a.Atras();

            // Tapping the line view itself, not a button, opens the edit form.
            vista.Tocable().Tocar();
            await a.Esperar();
            Assert.Equal("Editar línea", a.PaginaActual.Title);
            // The code stays 04 and only the name changes.
            await Llenar(a, "Guardar cambios", "04", "Bebés y mamás");
            // linea is the row read before the edit, so this check passes only if the store
            // updates that row object itself.
            Assert.Equal("Bebés y mamás", linea.Texto("Nombre"));
            // The list label refreshes to the new "code - name" text.
            Assert.Contains(lineas.Descendientes().OfType<Label>(), l => l.Text == "04 - Bebés y mamás");
        }

        /// <summary>Escribe código y nombre en el formulario a la vista y pulsa su botón de guardar.</summary>
        static async Task Llenar(Arranque a, string boton, string codigo, string nombre)
        {
            // Assumes the form's first two entries are code and name in visual order; a form with
            // fewer than two entries makes the index throw.
            var entradas = a.PaginaActual.Descendientes().OfType<Entry>().ToList();
            entradas[0].Text = codigo;
            entradas[1].Text = nombre;
            // The button is found by its text, so the same helper saves both new and edited
            // records.
            a.PaginaActual.Boton(boton).SendClicked();
            await a.Esperar();
        }

        // ---------------------------------------------------------------- J35

        [Fact]
        public void J35_FichaNuevaConDosFotos() => Prueba.Ejecutar(1, Admin, Clave, FichaNueva);

        static async Task FichaNueva(Arranque a)
        {
            await AbrirConsola(a, "Fichas de productos y servicios");
            var fichas = Assert.IsType<FichasPage>(a.PaginaActual);
            fichas.Boton("Agregar nueva ficha").SendClicked();
            await a.Esperar();
            var formulario = Assert.IsType<FichaFormPage>(a.PaginaActual);
            // Entries are filled by position: entry 0 is read back as Codigo and entry 1 as
            // Nombre, followed by two more text fields of the form.
            var entradas = formulario.Descendientes().OfType<Entry>().ToList();
            entradas[0].Text = "P100";
            entradas[1].Text = "Pañales talla M x 30";
            entradas[2].Text = "Pañales desechables";
            entradas[3].Text = "Pañal";
            // Picker 0 is the line and picker 1 the sub-line; these choices are read back below as
            // LineaId 1 and SubLineaId 1.
            Elegir(formulario, 0, "Medicamentos");
            Elegir(formulario, 1, "Analgésicos");
            // Prepares the picture the photo picker hands over; the two Agregar presses below each
            // add a photo, giving the two stored photos checked after saving.
            Prueba.Foto();
            formulario.Boton("Agregar").SendClicked();
            await a.Esperar();
            formulario.Boton("Agregar").SendClicked();
            await a.Esperar();
            // The form's save button carries the same text as the list's add button.
            formulario.Boton("Agregar nueva ficha").SendClicked();
            await a.Esperar();

            var ficha = Prueba.Datos.Filas("Fichas").Single(f => f.Texto("Codigo") == "P100");
            Assert.Equal(("Pañales talla M x 30", 1, 1, 1, true), (ficha.Texto("Nombre"), ficha.Entero("EmpresaId"), ficha.Entero("LineaId"), ficha.Entero("SubLineaId"), ficha.Bool("IsActivo")));
            Assert.Equal(2, ficha.Textos("Fotos").Count);
            // Every stored photo path must also be a key in the store's uploaded files.
            Assert.All(ficha.Textos("Fotos"), f => Assert.True(Prueba.Datos.Archivos.ContainsKey(f)));

            Assert.Same(fichas, a.PaginaActual);
            // The lowercase search text must still find the ficha named with a capital letter, so
            // the search has to match regardless of case.
            fichas.Descendientes().OfType<Entry>().Single().Text = "pañales";
            fichas.Boton("Buscar").SendClicked();
            await a.Esperar();
            var vista = Assert.Single(fichas.Descendientes().OfType<FichaView>());
            Assert.Equal("P100 - Pañales talla M x 30", vista.Buscar<Label>().Text);
            vista.Tocable().Tocar();
            await a.Esperar();
            // Reopening the ficha loads its photo slots; exactly two of them carry a file name,
            // while empty slots hold an empty NameFotoActual.
            Assert.Equal(2, ((FichaFormViewModel)a.PaginaActual.BindingContext).FotosDeLaFicha.Count(f => f.NameFotoActual != ""));
        }

        /// <summary>Elige en el selector n.º n de la página la opción de ese texto.</summary>
        internal static void Elegir(Page pagina, int n, string texto)
        {
            // ElementAt throws when the page has n or fewer pickers, and First throws when no
            // item's ToString equals the text, so a renamed option fails the test instead of
            // leaving the picker unchanged.
            var selector = pagina.Descendientes().OfType<Picker>().ElementAt(n);
            selector.SelectedItem = selector.ItemsSource.Cast<object>().First(o => o.ToString() == texto);
        }

        // ---------------------------------------------------------------- J36

        [Fact]
        public void J36_ExistenciaYPrecioEnUnaSucursal()
        {
            // One Prueba is shared by two app starts, so the second start sees the inventory row
            // the first one creates.
            using var prueba = new Prueba();
            prueba.Recordar(1, Admin, Clave);
            prueba.Arrancar(InventarioNuevo);
            prueba.Arrancar(ProductoEnLaSucursal);
        }

        /// <summary>
        /// Creates a P009 inventory entry for one branch from the console, then finds it when the
        /// list is filtered by that branch.
        /// </summary>
        static async Task InventarioNuevo(Arranque a)
        {
            await AbrirConsola(a, "Inventario de productos y servicios");
            var inventario = Assert.IsType<InventarioDeProductosPage>(a.PaginaActual);
            inventario.Boton("Agregar nuevo producto").SendClicked();
            await a.Esperar();
            var formulario = Assert.IsType<InventarioProductoFormPage>(a.PaginaActual);
            // Choosing the ficha goes through the same FichasPage used by the console; tapping a
            // result returns to this form with it selected.
            formulario.Boton("Seleccionar ficha").SendClicked();
            await a.Esperar();
            var fichas = Assert.IsType<FichasPage>(a.PaginaActual);
            fichas.Descendientes().OfType<Entry>().Single().Text = "protector";
            fichas.Boton("Buscar").SendClicked();
            await a.Esperar();
            fichas.Buscar<FichaView>().Tocable().Tocar();
            await a.Esperar();
            Assert.Same(formulario, a.PaginaActual);
            Assert.Contains(formulario.Descendientes(true).OfType<Label>(), l => l.Text == "P009 - Protector solar FPS 50 120 ml");

            // Picker 0 selects the branch, which the row lookup below finds as SucursalId 3.
            Elegir(formulario, 0, "Farmacia Demo Maracaibo");
            // Entry 0 is skipped; entries 1 to 3 receive stock, cost and price, which are read
            // back as 6, 9 and 15.
            var entradas = formulario.Descendientes().OfType<Entry>().ToList();
            entradas[1].Text = "6";
            entradas[2].Text = "9";
            entradas[3].Text = "15";
            formulario.Boton("Agregar nuevo producto").SendClicked();
            await a.Esperar();
            // ProductoId 9 is the ficha picked above with code P009.
            var fila = Prueba.Datos.Filas("InventarioProductos").Single(f => f.Entero("ProductoId") == 9 && f.Entero("SucursalId") == 3);
            Assert.Equal((6m, 9m, 15m, true), (fila.Decimal("Stock"), fila.Decimal("Costo"), fila.Decimal("Precio"), fila.Bool("IsActivo")));

            // After saving, the inventory list filtered by the same branch shows the new product.
            Assert.Same(inventario, a.PaginaActual);
            Elegir(inventario, 0, "Farmacia Demo Maracaibo");
            inventario.Boton("Buscar").SendClicked();
            await a.Esperar();
            Assert.Contains(inventario.Descendientes().OfType<InventarioProductoView>(), v => v.Buscar<Label>().Text == "P009 - Protector solar FPS 50 120 ml");
        }

        /// <summary>
        /// Runs in the second start: opens P009 from the home featured list and checks the price
        /// shown for the branch set in the first start.
        /// </summary>
        static async Task ProductoEnLaSucursal(Arranque a)
        {
            var lista = a.PaginaActual.Buscar<ProductosDestacadosView>().Buscar<CollectionView>();
            var producto = lista.ItemsSource.Cast<ProductoBuscadoViewModel>().Single(p => p.Codigo == "P009");
            await TocarElemento(a, lista, producto);
            var sucursal = Assert.IsType<ProductoEnSucursalesContent>(a.PaginaActual).Descendientes().OfType<ProductoEnSucursalView>()
                .Single(v => v.Descendientes().OfType<Label>().Any(l => l.Text == "Farmacia Demo Maracaibo"));
            // The price of 15 entered in the first start appears as "$ 15" in that branch's view;
            // Contains tolerates extra text around it.
            Assert.Contains(sucursal.Descendientes().OfType<Label>(), l => l.Text != null && l.Text.Contains("$ 15"));
        }

        // ---------------------------------------------------------------- J37

        [Fact]
        public void J37_FotoDelProducto() => Prueba.Ejecutar(1, Admin, Clave, FotoDelProducto);

        static async Task FotoDelProducto(Arranque a)
        {
            var iconos = Tarjeta(a, "P009");
            // A non-empty icon text means the icon is shown; SinPermiso expects it empty for an
            // account without this permission.
            var icono = iconos.FindByName<Label>("labelFotoDelProducto");
            Assert.NotEqual("", icono.Text);
            icono.Tocar();
            await a.Esperar();
            var pagina = Assert.IsType<GestionFotoDelProductoContent>(a.PaginaActual);
            // Foto returns the path of the picture the picker will hand over, kept to compare
            // against the uploaded bytes.
            string foto = Prueba.Foto();
            pagina.Boton("Cargar Foto").SendClicked();
            await a.Esperar();
            pagina.Boton("Guardar").SendClicked();
            await a.Esperar();
            var ficha = Prueba.Datos.Filas("Fichas").Single(f => f.Texto("Codigo") == "P009");
            // The upload becomes the first photo of the ficha, and its stored bytes must equal the
            // picture file.
            string ruta = ficha.Textos("Fotos")[0];
            Assert.Equal(System.IO.File.ReadAllBytes(foto), Prueba.Datos.Archivos[ruta].Bytes);

            // Queued before the toolbar command runs, so the delete confirmation is answered yes.
            a.Respuestas.Enqueue("Si");
            pagina.ToolbarItems.Single().Command.Execute(null);
            await a.Esperar();
            Assert.Contains(a.Alertas, t => t.StartsWith("Confirmar eliminar foto"));
            // The removed path leaves the ficha's photo list, and the page no longer shows a
            // picture.
            Assert.DoesNotContain(ruta, ficha.Textos("Fotos"));
            Assert.Equal("", ((GestionFotoDelProductoViewModel)pagina.BindingContext).SourceFoto);
        }

        /// <summary>Los iconos de la tarjeta del producto destacado de ese código en la portada.</summary>
        static ProductoBuscadoIconosView Tarjeta(Arranque a, string codigo)
        {
            var lista = a.PaginaActual.Buscar<ProductosDestacadosView>().Buscar<CollectionView>();
            // Elemento maps the view model back to its rendered item, so the card found is the one
            // bound to that code; Single throws if the code is not featured.
            return lista.Elemento(Destacados(a).Single(p => p.Codigo == codigo)).Buscar<ProductoBuscadoIconosView>();
        }

        // ---------------------------------------------------------------- J38

        [Fact]
        public void J38_HashtagsDelProducto()
        {
            // Two starts over one data store: the first edits the hashtags, and the second checks
            // that a fresh home page reflects them.
            using var prueba = new Prueba();
            prueba.Recordar(1, Admin, Clave);
            prueba.Arrancar(HashtagsDelProducto);
            prueba.Arrancar(HashtagsEnLaTienda);
        }

        static async Task HashtagsDelProducto(Arranque a)
        {
            // The ofertas count before the edit is saved in the process environment, which
            // outlives the first start, so the second start can compare against it.
            Environment.SetEnvironmentVariable("FENROZA_OFERTAS", CantidadConOfertas().ToString());
            // Atamel ya tiene #ofertas de portada: su página lo trae elegido.
            Tarjeta(a, "P001").FindByName<Label>("labelGetionarHashtag").Tocar();
            await a.Esperar();
            // The null-conditional access makes a missing selection fail the equality instead of
            // throwing.
            Assert.Equal("ofertas", ((HashtagDelProductoViewModel)a.PaginaActual.BindingContext).HashtagDePortadaSeleccionado?.Nombre);
            await a.Atras();
            Tarjeta(a, "P009").FindByName<Label>("labelGetionarHashtag").Tocar();
            await a.Esperar();
            var pagina = Assert.IsType<HashtagDelProductoPage>(a.PaginaActual);
            var selector = pagina.FindByName<Picker>("hashtagDePortada");
            Assert.Contains("#ofertas", selector.Items);
            // The option is chosen by its display text, which carries a leading "#".
            selector.SelectedIndex = selector.Items.IndexOf("#ofertas");
            pagina.FindByName<Editor>("hashtag").Text = "#oferta #nuevo";
            pagina.Boton("Guardar hashtag").SendClicked();
            await a.Esperar();

            var ficha = Prueba.Datos.Filas("Fichas").Single(f => f.Texto("Codigo") == "P009");
            // 2 is the id the store holds for the home hashtag chosen as "#ofertas".
            Assert.Equal(2, ficha.Entero("HashtagDePortadaId"));
            // The free text "#oferta #nuevo" is stored as two names, in order and without the "#"
            // marks.
            Assert.Equal(new[] { "oferta", "nuevo" }, ficha.Textos("NombresDeHashtag"));
        }

        /// <summary>
        /// Not async: it only reads the home page loaded by the second start, so it returns a
        /// completed task.
        /// </summary>
        static Task HashtagsEnLaTienda(Arranque a)
        {
            var producto = (ProductoBuscadoViewModel)Tarjeta(a, "P009").BindingContext;
            Assert.Equal(2, producto.HashtagDePortadaId);
            Assert.Equal(new[] { "oferta", "nuevo" }, producto.NombresDeHashtag);
            // Worked example: if ofertas counted 4 products before the edit, the fresh home page
            // must now count 5, since P009 joined it.
            Assert.Equal(int.Parse(Environment.GetEnvironmentVariable("FENROZA_OFERTAS")) + 1, CantidadConOfertas());
            return Task.CompletedTask;
        }

        /// <summary>CantProductos del hashtag de portada "ofertas" en la portada.</summary>
        static int CantidadConOfertas() => TiendaOnlineViewModel.Current.GetHashtags().Single(h => h.Nombre == "ofertas").CantProductos;

        // ---------------------------------------------------------------- J39

        [Fact]
        public void J39_ProductoDestacado()
        {
            using var prueba = new Prueba();
            prueba.Recordar(1, Admin, Clave);
            prueba.Arrancar(CambiarDestacado);
            prueba.Arrancar(DestacadoEnLaPortada);
        }

        static async Task CambiarDestacado(Arranque a)
        {
            // The row is read once; each later check reads that same row after a change.
            var ficha = Prueba.Datos.Filas("Fichas").Single(f => f.Texto("Codigo") == "P009");
            var interruptor = Tarjeta(a, "P009").FindByName<Switch>("agregarOrQuitarProductoDescatado");
            // P009 starts featured, and the switch is visible for this account.
            Assert.True(interruptor.IsVisible && interruptor.IsToggled);

            // No answer is queued, so the confirmation is not accepted: the switch springs back on
            // and the ficha stays featured.
            Deslizar(interruptor, false);
            await a.Esperar();
            Assert.StartsWith("¿Dejar de destacar?", a.Alertas.Last());
            Assert.True(interruptor.IsToggled);
            Assert.True(ficha.Bool("IsProductoDestacado"));

            // With "Si" queued, the same slide is confirmed, unfeaturing P009 and dropping it from
            // the featured list.
            a.Respuestas.Enqueue("Si");
            Deslizar(interruptor, false);
            await a.Esperar();
            Assert.False(ficha.Bool("IsProductoDestacado"));
            Assert.False(interruptor.IsToggled);
            Assert.DoesNotContain(Destacados(a), p => p.Codigo == "P009");

            a.Respuestas.Enqueue("Si");
            // Turning the switch back on asks a different question and ends with a success alert.
            Deslizar(interruptor, true);
            await a.Esperar();
            Assert.Contains(a.Alertas, t => t.StartsWith("¿Destacar el producto?"));
            Assert.StartsWith("Exito: ", a.Alertas.Last());
            Assert.True(ficha.Bool("IsProductoDestacado"));
            Assert.Contains(Destacados(a), p => p.Codigo == "P009");
        }

        static Task DestacadoEnLaPortada(Arranque a)
        {
            // After a fresh start, P009 is both listed and flagged as featured.
            Assert.Contains(Destacados(a), p => p.Codigo == "P009" && p.IsProductoDestacado);
            return Task.CompletedTask;
        }

        /// <summary>El dedo en el interruptor: el valor llega como lo pone el renderer, sin quitar el enlace del interruptor.</summary>
        static void Deslizar(Switch interruptor, bool valor) => ((IElementController)interruptor).SetValueFromRenderer(Switch.IsToggledProperty, valor);

        /// <summary>
        /// Cast is lazy over the current page's list, so each call reads the list as it stands at
        /// that moment.
        /// </summary>
        static System.Collections.Generic.IEnumerable<ProductoBuscadoViewModel> Destacados(Arranque a) =>
            a.PaginaActual.Buscar<ProductosDestacadosView>().Buscar<CollectionView>().ItemsSource.Cast<ProductoBuscadoViewModel>();

        // ---------------------------------------------------------------- reglas

        [Fact]
        public void LosFormulariosMuestranElRechazoYNoGuardan() => Prueba.Ejecutar(1, Admin, Clave, FormulariosRechazados);

        static async Task FormulariosRechazados(Arranque a)
        {
            // Row counts are taken before any attempt; each rejected save must leave them
            // unchanged.
            int lineas = Prueba.Datos.Filas("Lineas").Count, fichas = Prueba.Datos.Filas("Fichas").Count;
            var consola = await AbrirConsola(a);
            await TocarOpcion(a, consola, "Líneas y sub-líneas");
            a.PaginaActual.Boton("Agregar nueva linea").SendClicked();
            await a.Esperar();
            // The name is left empty on purpose.
            await Llenar(a, "Agregar nueva línea", "05", "");
            Assert.Equal("Disculpa: Indique el nombre de la línea.", a.Alertas.Last());
            // The rejection keeps the form open so the input can be corrected.
            Assert.IsType<GestionLineaFormPage>(a.PaginaActual);
            Assert.Equal(lineas, Prueba.Datos.Filas("Lineas").Count);

            // Two steps back: from the form to the lines list, then to the console kept in
            // consola.
            await a.Atras();
            await a.Atras();
            await TocarOpcion(a, consola, "Fichas de productos y servicios");
            a.PaginaActual.Boton("Agregar nueva ficha").SendClicked();
            await a.Esperar();
            // Llenar fills only code and name; P001 already exists in the store, so the
            // duplicate-code rule is what rejects this save.
            await Llenar(a, "Agregar nueva ficha", "P001", "Otra con el mismo código");
            Assert.Equal("Disculpa: Ya existe otra ficha con el código P001.", a.Alertas.Last());
            Assert.Equal(fichas, Prueba.Datos.Filas("Fichas").Count);
        }

        [Fact]
        public void SinElPermisoLaConsolaNoGuarda()
        {
            using var prueba = new Prueba();
            // Same grant as in J33, which according to the assertions below covers neither photos,
            // hashtags nor featuring.
            Prueba.Datos.AsignarPermisos(2, 1, new[] { 15, 13 });
            prueba.Recordar(1, "cliente@fenroza.test", "cliente123");
            prueba.Arrancar(SinPermiso);
        }

        static async Task SinPermiso(Arranque a)
        {
            var iconos = Tarjeta(a, "P009");
            // Without those permissions the card icons have empty text and the featured switch is
            // hidden.
            Assert.Equal("", iconos.FindByName<Label>("labelFotoDelProducto").Text);
            Assert.Equal("", iconos.FindByName<Label>("labelGetionarHashtag").Text);
            Assert.False(iconos.FindByName<Switch>("agregarOrQuitarProductoDescatado").IsVisible);

            // Calls the server scripts directly, past the hidden icons, to check that the server
            // also refuses them for this session token.
            foreach (var script in new[] { "console/agregarProductoDestacado.php", "console/guardarHashtagDelProducto.php", "console/eliminarFotoDelProducto.php", "console/buscarInventarioDeProductos.php" })
            {
                // Hand-built JSON body with the current session token, company 1, code P009 and
                // hashtag 0, all sent as strings.
                string cuerpo = "{\"ClienteTokenSecurity\":\"" + UserSesion.userSesion.TokenSecurity + "\",\"EmpresaId\":\"1\",\"Codigo\":\"P009\",\"HashtagId\":\"0\"}";
                // A new client is created for each script and disposed at the end of each loop
                // pass.
                using var cliente = new System.Net.Http.HttpClient();
                var respuesta = await cliente.PostAsync(Fenroza.Lib.WebServices.Base.WebService.url_base + script, new System.Net.Http.StringContent(cuerpo));
                Assert.Contains("No tiene permiso", await respuesta.Content.ReadAsStringAsync());
            }
            var ficha = Prueba.Datos.Filas("Fichas").Single(f => f.Texto("Codigo") == "P009");
            // P009 keeps its starting state: featured, no home hashtag and two photos.
            Assert.Equal((true, 0, 2), (ficha.Bool("IsProductoDestacado"), ficha.Entero("HashtagDePortadaId"), ficha.Textos("Fotos").Count));
        }
    }
}
