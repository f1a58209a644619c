/*
 * Runs end-to-end tests of the console screens through the Xamarin.Forms UI, checking each action
 * against the rows kept in Prueba.Datos. Each Fact creates a Prueba, sets an account with Recordar
 * and runs one or more Arrancar passes. Each pass gets an Arranque exposing the app, the current
 * page, recorded alerts, queued dialog answers and popups. Between passes the Fact asserts on
 * stored rows, and values one pass needs from an earlier one (a photo path, a date string) travel
 * through environment variables. Helpers find the home page and the rows of management lists by
 * x:Name and binding context.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>La consola, 2.ª parte (J40–J44): hashtags y fotos de portada, permisos, reclamos, búsquedas sin resultados.</summary>
    public class ConsolaPortadaTests
    {
        /// <summary>
        /// Admin and client accounts; J42 and J43 switch to the client for the last pass so that
        /// changes made as admin are checked from the other user's session.
        /// </summary>
        const string Admin = "admin@fenroza.test", AdminClave = "admin123";
        const string Cliente = "cliente@fenroza.test", ClienteClave = "cliente123";

        // ------------------------------------------------------------------ ayudas

        /// <summary>Los hashtags de la portada, en su orden, como los muestran sus fichas.</summary>
        static List<string> HashtagsEnLaPortada(Arranque a)
        {
            // Reaches the chips through two named elements, hashtagsDePortadaView and then
            // filtros.
            var lista = HomeContentActual(a).FindByName<ContentView>("hashtagsDePortadaView").FindByName<CollectionView>("filtros");
            // The list follows ItemsSource order, so callers can assert display order; a null Text
            // is read as empty so labels without text are skipped instead of throwing.
            return lista.ItemsSource.Cast<object>().Select(h => lista.Elemento(h).Buscar<Label>(l => (l.Text ?? "").StartsWith("#")).Text).ToList();
        }

        static HomeContent HomeContentActual(Arranque a)
        {
            // Selects the tab titled "Inicio" before reading CurrentPage, so the home content is
            // returned even after a console page was open; First throws if no tab has that title.
            var shell = (AppShell)a.App.MainPage;
            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.First(t => t.Title == "Inicio");
            return (HomeContent)shell.CurrentPage;
        }

        /// <summary>
        /// Callers pass the bare name because NombreConHashtag is compared with "#" plus it; Single
        /// fails the test on zero or duplicate matches.
        /// </summary>
        static GestionHashtagView FilaDeHashtag(Page listado, string nombre) =>
            listado.FindByName<StackLayout>("hashtags").Children.OfType<GestionHashtagView>()
                .Single(v => ((GestionHashtagViewModel)v.BindingContext).NombreConHashtag == "#" + nombre);

        // ------------------------------------------------------------------ J40 hashtags de portada

        [Fact]
        public void J40_HashtagDePortadaSeAgregaEditaOrdenaYElimina()
        {
            using var p = new Prueba();
            // The admin account is stored before each Arrancar, which then runs the given steps
            // against the started app.
            p.Recordar(1, Admin, AdminClave);
            p.Arrancar(AgregarEditarYSubirHashtag);
            // The hashtag was typed as "generico" and renamed in the edit form, so only the final
            // name must exist, once, active and with an image URL on the loopback address.
            var fila = Prueba.Datos.Filas("Hashtags").Single(h => h.Texto("Nombre") == "genericos");
            Assert.True(fila.Bool("IsActivo"));
            Assert.StartsWith("http://127.0.0.1:", fila.Texto("ImageSource"));
            // Ordered by Orden, the new hashtag sits third: added in fifth place, then moved up
            // twice in the listing.
            Assert.Equal(new[] { "medicamentos", "ofertas", "genericos", "cuidadopersonal", "vitaminas" },
                Prueba.Datos.Filas("Hashtags").Where(h => h.Entero("EmpresaId") == 1).OrderBy(h => h.Entero("Orden")).Select(h => h.Texto("Nombre")));

            // The second pass checks the home page before deleting, so the reordering is seen by a
            // freshly started app.
            p.Arrancar(VerEnLaPortadaYEliminarHashtag);
            Assert.DoesNotContain(Prueba.Datos.Filas("Hashtags"), h => h.Texto("Nombre") == "genericos");

            // A third start confirms the deletion reaches the home page.
            p.Arrancar(PortadaSinElHashtag);
        }

        static async Task AgregarEditarYSubirHashtag(Arranque a)
        {
            var listado = await AbrirConsola(a, "Hashtags de portada");
            Assert.IsType<GestionHashtagListadoPage>(listado);
            // Four rows are listed before the new one is added.
            Assert.Equal(4, listado.FindByName<StackLayout>("hashtags").Children.Count);

            listado.Boton("Agregar").SendClicked();
            await a.Esperar();
            var form = Assert.IsType<GestionHashtagFormPage>(a.PaginaActual);
            // Prueba.Foto is called before "Cargar imagen" is tapped; the new hashtag is then
            // saved with an image, a name and the active switch on.
            Prueba.Foto();
            form.Boton("Cargar imagen").SendClicked();
            await a.Esperar();
            form.Buscar<Entry>().Text = "generico";
            form.Buscar<Switch>().IsToggled = true;
            form.Boton("Agregar nuevo hashtag").SendClicked();
            await a.Esperar();
            // Saving returns to the same listing instance, so later lookups keep using listado.
            Assert.Same(listado, a.PaginaActual);

            ((ContentView)FilaDeHashtag(listado, "generico")).Content.Tocar();
            await a.Esperar();
            form = Assert.IsType<GestionHashtagFormPage>(a.PaginaActual);
            // The title shows the row tap opened the form in edit mode.
            Assert.Equal("Editar hashtag de portada", form.Title);
            form.Buscar<Entry>().Text = "genericos";
            form.Boton("Guardar cambios").SendClicked();
            await a.Esperar();
            Assert.Same(listado, a.PaginaActual);

            // Un cambio de orden cancelado no cuenta en el siguiente.
            ((View)listado.Etiqueta("Cambiar orden").Parent).Tocar();
            await a.Esperar();
            ((ContentView)FilaDeHashtag(listado, "genericos")).Content.Tocar();
            // The up-arrow label is found once by its icon glyph and reused in the second round,
            // after the cancelled one.
            var subir = listado.Etiqueta("\uF062");
            subir.Tocar();
            // Cancelar discards the single step up; had it stayed, the two later steps would move
            // genericos from fifth to second instead of third.
            listado.Etiqueta("Cancelar").Tocar();
            await a.Esperar();

            ((View)listado.Etiqueta("Cambiar orden").Parent).Tocar();
            await a.Esperar();
            ((ContentView)FilaDeHashtag(listado, "genericos")).Content.Tocar();
            subir.Tocar();
            subir.Tocar();
            listado.Etiqueta("Aplicar").Tocar();
            await a.Esperar();
            // Alerts are recorded as "title: message" strings.
            Assert.Contains("Exito: Se cambió el orden de los hashtags de portada", a.Alertas);
            // The inactive hashtag carries the "(Desactivado)" suffix from
            // NombreConHashtagAndStatus.
            Assert.Equal(new[] { "#medicamentos", "#ofertas", "#genericos", "#cuidadopersonal", "#vitaminas (Desactivado)" },
                listado.FindByName<StackLayout>("hashtags").Children.Select(v => ((GestionHashtagViewModel)v.BindingContext).NombreConHashtagAndStatus));

            // Otra línea para un hashtag con sub-línea: la sub-línea de la línea anterior no queda.
            ((ContentView)FilaDeHashtag(listado, "vitaminas")).Content.Tocar();
            await a.Esperar();
            // Picks "Cuidado personal" in the form's first picker (index 0) for the hashtag
            // vitaminas.
            ConsolaTests.Elegir(a.PaginaActual, 0, "Cuidado personal");
            a.PaginaActual.Boton("Guardar cambios").SendClicked();
            await a.Esperar();
            var vitaminas = Prueba.Datos.Buscar("Hashtags", "Id", 4);
            // The new line is stored as LineaId 2 with SubLineaId reset to 0, so the earlier
            // sub-line is not kept.
            Assert.Equal((2, 0), (vitaminas.Entero("LineaId"), vitaminas.Entero("SubLineaId")));
        }

        static async Task VerEnLaPortadaYEliminarHashtag(Arranque a)
        {
            // vitaminas is absent because it is inactive; the others follow the Orden set in the
            // first pass.
            Assert.Equal(new[] { "#medicamentos", "#ofertas", "#genericos", "#cuidadopersonal" }, HashtagsEnLaPortada(a));

            var listado = await AbrirConsola(a, "Hashtags de portada");
            ((ContentView)FilaDeHashtag(listado, "genericos")).Content.Tocar();
            await a.Esperar();
            var form = Assert.IsType<GestionHashtagFormPage>(a.PaginaActual);
            // Queued answers are consumed by confirmation dialogs; "Si" accepts the delete prompt
            // before it is shown.
            a.Respuestas.Enqueue("Si");
            form.Boton("Eliminar hashtag").SendClicked();
            await a.Esperar();
            Assert.Same(listado, a.PaginaActual);
            // Five rows minus the deleted one leaves four.
            Assert.Equal(4, listado.FindByName<StackLayout>("hashtags").Children.Count);
        }

        static Task PortadaSinElHashtag(Arranque a)
        {
            Assert.Equal(new[] { "#medicamentos", "#ofertas", "#cuidadopersonal" }, HashtagsEnLaPortada(a));
            return Task.CompletedTask;
        }

        // ------------------------------------------------------------------ J41 fotos de portada

        static List<GestionFotoDePortadaView> FilasDeFotos(Page listado) =>
            listado.FindByName<StackLayout>("fotosDePortada").Children.OfType<GestionFotoDePortadaView>().ToList();

        /// <summary>
        /// The photo added as admin must appear in the home carousel on the next start and be
        /// removed from the stored rows after deletion.
        /// </summary>
        [Fact]
        public void J41_FotoDePortadaSeAgregaSeVeEnLaPortadaYSeElimina()
        {
            using var p = new Prueba();
            p.Recordar(1, Admin, AdminClave);
            p.Arrancar(AgregarFotoDePortada);
            var fila = Prueba.Datos.Filas("FotosDePortada").Single(f => f.Texto("Titulo") == "Día de la madre");
            // The group chosen by name ("Caracas") is stored as EmpresaGrupoId 1.
            Assert.Equal(1, fila.Entero("EmpresaGrupoId"));
            Assert.Contains("/media/subidas/portadas/", fila.Texto("NameFoto"));
            // The stored path is passed through an environment variable because the second pass
            // only receives an Arranque.
            Environment.SetEnvironmentVariable("FENROZA_PRUEBA_FOTO", fila.Texto("NameFoto"));

            p.Arrancar(VerYEliminarFotoDePortada);
            // Buscar gives null once the row is gone.
            Assert.Null(Prueba.Datos.Buscar("FotosDePortada", "Id", fila.Entero("Id")));
        }

        static async Task AgregarFotoDePortada(Arranque a)
        {
            var listado = await AbrirConsola(a, "Fotos de portada");
            Assert.IsType<GestionFotosDePortadaPage>(listado);
            // Four photos are listed before the new one is added.
            Assert.Equal(4, FilasDeFotos(listado).Count);

            listado.Boton("Agregar").SendClicked();
            await a.Esperar();
            var form = Assert.IsType<GestionFotoDePortadaFormularioPage>(a.PaginaActual);
            Prueba.Foto();
            form.Boton("Cargar imagen").SendClicked();
            await a.Esperar();
            // Otra vez a la galería, y se cancela: queda la foto ya elegida.
            Environment.SetEnvironmentVariable("FENROZA_FOTO", null);
            form.Boton("Cargar imagen").SendClicked();
            await a.Esperar();
            form.Buscar<Entry>(e => e.Placeholder == "Ingrese el titulo o deje en blanco").Text = "Día de la madre";
            var grupos = form.FindByName<ContentView>("empresaGrupo").Buscar<Picker>();
            // The index is found by group name; FindIndex returns -1 if "Caracas" is not offered.
            grupos.SelectedIndex = grupos.ItemsSource.Cast<Fenroza.Lib.Model.EmpresaGrupo>().ToList().FindIndex(g => g.Nombre == "Caracas");
            form.Boton("Guardar datos").SendClicked();
            await a.Esperar();

            Assert.Same(listado, a.PaginaActual);
            var filas = FilasDeFotos(listado);
            Assert.Equal(5, filas.Count);
            Assert.Contains(filas, f => f.FindByName<Label>("titulo").Text == "Día de la madre" && f.FindByName<Label>("empresaGrupoNombre").Text == "Caracas");
        }

        static async Task VerYEliminarFotoDePortada(Arranque a)
        {
            var carrusel = HomeContentActual(a).Buscar<CarouselView>();
            // Each carousel image is expected to have a UriImageSource; the cast throws otherwise.
            var fuentes = carrusel.ItemsSource.Cast<object>().Select(f => ((UriImageSource)carrusel.Elemento(f).Buscar<Image>().Source).Uri.ToString());
            Assert.Contains(Environment.GetEnvironmentVariable("FENROZA_PRUEBA_FOTO"), fuentes);

            var listado = await AbrirConsola(a, "Fotos de portada");
            var fila = FilasDeFotos(listado).Single(f => f.FindByName<Label>("titulo").Text == "Día de la madre");
            a.Respuestas.Enqueue("Si");
            fila.Etiqueta("Eliminar foto").Tocar();
            await a.Esperar();
            // After deletion the row is hidden rather than removed, so the same view is checked
            // for IsVisible.
            Assert.False(fila.IsVisible);
        }

        // ------------------------------------------------------------------ J42 permisos por usuario

        [Fact]
        public void J42_PermisosDadosPorCorreoAparecenEnLaConsolaDelUsuario()
        {
            using var p = new Prueba();
            p.Recordar(1, Admin, AdminClave);
            p.Arrancar(AsignarPermisosAlCliente);
            // The two switches turned on in the window are stored as permission ids 1 and 10.
            Assert.Equal(new[] { 1, 10 }, Prueba.Datos.PermisosDe(2, 1));

            p.Recordar(1, Cliente, ClienteClave);
            p.Arrancar(ConsolaDelCliente);
        }

        static async Task AsignarPermisosAlCliente(Arranque a)
        {
            var pagina = await AbrirConsola(a, "Asignación de permisos");
            Assert.IsType<AsignacionDePermisosPage>(pagina);
            // One user row is listed before any assignment.
            Assert.Single(pagina.Buscar<AsignacionDePermisosUsuariosView>().Descendientes().OfType<AsignacionDePermisoUsuarioView>());

            pagina.Boton("Asignar").SendClicked();
            await a.Esperar();
            // Pressing "Asignar" with an empty email shows this alert and opens no popup.
            Assert.Contains("Disculpa: Debes indicar una dirección de correo", a.Alertas);
            Assert.Empty(a.Popups.PopupStack);

            pagina.Buscar<Entry>().Text = Cliente;
            pagina.Boton("Asignar").SendClicked();
            await a.Esperar();
            // The permission window is a popup, reported as the current page.
            var ventana = Assert.IsType<AsignacionDePermisosListadoPermisosView>(a.PaginaActual);
            // Only switches whose label matches one of the two names are turned on.
            foreach (var permiso in ventana.Descendientes().OfType<AsignacionDePermisosPermisoView>())
                if (new[] { "Gestión de reclamos y sugerencias", "Gestión de búsquedas sin resultados" }.Contains(permiso.Buscar<Label>().Text))
                    permiso.Buscar<Switch>().IsToggled = true;
            ventana.Boton("Guardar").SendClicked();
            await a.Esperar();
            Assert.Contains("Exito: Se guardaron los permisos de Ana Pérez.", a.Alertas);
            // After saving, the client's name appears in the users list.
            Assert.Contains("Ana Pérez", pagina.Buscar<AsignacionDePermisosUsuariosView>().Descendientes().OfType<Label>().Select(l => l.Text));
        }

        static async Task ConsolaDelCliente(Arranque a)
        {
            // This pass runs in the client's session.
            Assert.Equal("Ana Pérez", UserSesion.userSesion.Nombre);
            var consola = await AbrirConsola(a);
            // The client's console offers only the two options granted as admin.
            Assert.Equal(new[] { "Reclamos y sugerencias", "Busquedas sin resultados" }, consola.Opciones().Select(o => o.Nombre));
        }

        // ------------------------------------------------------------------ J43 reclamos y sugerencias

        [Fact]
        public void J43_ReclamoDelClienteSeRespondeDesdeLaConsola()
        {
            // The reclamo with id 1 is answered as admin, then the client's app must open on the
            // answer.
            using (var prueba = new Prueba())
            {
                prueba.Recordar(1, Admin, AdminClave);
                prueba.Arrancar(ResponderReclamo);
                prueba.Recordar(1, "cliente@fenroza.test", "cliente123");
                prueba.Arrancar(RespuestaLlegaAlCliente);
            }
        }

        static Task RespuestaLlegaAlCliente(Arranque a)
        {
            // The client's app opens directly on the view with the received answer.
            Assert.IsType<RespuestaRecibidaDelMensajeEnviadoView>(a.PaginaActual);
            Assert.Contains("Gracias por su sugerencia, la estamos evaluando.", a.Pantalla());
            return Task.CompletedTask;
        }

        static async Task ResponderReclamo(Arranque a)
        {
            var pagina = await AbrirConsola(a, "Reclamos y sugerencias");
            Assert.IsType<GestionReclamosAndSugerenciasPage>(pagina);
            var actualizar = pagina.Boton("Actualizar");
            Assert.True(actualizar.IsEnabled);
            actualizar.SendClicked();
            // Actualizar is disabled while the request runs and is enabled again once Esperar
            // returns.
            Assert.False(actualizar.IsEnabled);
            await a.Esperar();
            Assert.True(actualizar.IsEnabled);

            var mensaje = pagina.FindByName<StackLayout>("resultado").Children.Cast<GestionReclamoAndSugerenciaView>().Single();
            // The sender and subject are looked up by label text in the single message row.
            mensaje.Etiqueta("Ana Pérez");
            mensaje.Etiqueta("Horario de la Sede Este");
            var entrada = mensaje.Buscar<Entry>();
            ((IElementController)entrada).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var enviar = mensaje.Boton("Enviar respuesta");
            Assert.True(enviar.IsVisible && enviar.Parent.Parent is VisualElement bloque && bloque.IsVisible);

            // 501 characters exceed the 500 limit: the button is disabled and the counter reads
            // "501/500".
            entrada.Text = new string('a', 501);
            Assert.False(enviar.IsEnabled);
            mensaje.Etiqueta("501/500");

            entrada.Text = "Gracias por su sugerencia, la estamos evaluando.";
            a.Respuestas.Enqueue("Si");
            enviar.SendClicked();
            await a.Esperar();
            // After sending, the entry's container is hidden and the answer is shown as a label.
            Assert.False(((VisualElement)entrada.Parent).IsVisible);
            mensaje.Etiqueta("Gracias por su sugerencia, la estamos evaluando.");

            var fila = Prueba.Datos.Buscar("ReclamosOrSugerencias", "ReclamoOrSugerenciaId", 1);
            Assert.True(fila.Bool("IsRespondido"));
            Assert.Equal("Gracias por su sugerencia, la estamos evaluando.", fila.Texto("Respuesta"));
            // RespondidoPor takes the name of the admin who answered.
            Assert.Equal("Carlos Administrador", fila.Texto("RespondidoPor"));
        }

        // ------------------------------------------------------------------ J44 búsquedas sin resultados

        [Fact]
        public void J44_BusquedasSinResultadosDesdeUnaFecha()
        {
            using var p = new Prueba();
            // The date string uses the same format the page shows, so it is compared as text at
            // the end.
            string ayer = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
            Prueba.Datos.Agregar("BusquedasSinResultados", new JsonObject { ["EmpresaId"] = 1, ["Texto"] = "jarabe de miel", ["Fecha"] = ayer, ["Cantidad"] = 3 });
            // Differs from the previous row only by case and a trailing space; the expected result
            // merges both into one row with 3 + 1 = 4 and the newer date.
            Prueba.Datos.Agregar("BusquedasSinResultados", new JsonObject { ["EmpresaId"] = 1, ["Texto"] = "Jarabe de miel ", ["Fecha"] = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss"), ["Cantidad"] = 1 });
            // Falls outside the seven-day window.
            Prueba.Datos.Agregar("BusquedasSinResultados", new JsonObject { ["EmpresaId"] = 1, ["Texto"] = "aspirina forte", ["Fecha"] = "2020-01-05 10:00:00", ["Cantidad"] = 1 });
            // Belongs to another company and must not be listed.
            Prueba.Datos.Agregar("BusquedasSinResultados", new JsonObject { ["EmpresaId"] = 2, ["Texto"] = "pan dulce", ["Fecha"] = ayer, ["Cantidad"] = 1 });
            Environment.SetEnvironmentVariable("FENROZA_PRUEBA_FECHA", ayer);
            p.Recordar(1, Admin, AdminClave);
            p.Arrancar(ConsultarBusquedasSinResultados);
        }

        static async Task ConsultarBusquedasSinResultados(Arranque a)
        {
            var pagina = await AbrirConsola(a, "Busquedas sin resultados");
            Assert.IsType<GestionBusquedasSinResultadosContent>(pagina);
            // The query covers searches from seven days ago onward.
            pagina.Buscar<DatePicker>().Date = DateTime.Today.AddDays(-7);
            pagina.Boton("Consultar").SendClicked();
            await a.Esperar();

            var fila = pagina.FindByName<StackLayout>("resultado").Children.Single();
            // The row's labels read text, count and date, in that order.
            Assert.Equal(new[] { "jarabe de miel", "4", Environment.GetEnvironmentVariable("FENROZA_PRUEBA_FECHA") },
                fila.Descendientes().OfType<Label>().Select(l => l.Text));
        }

        // ------------------------------------------------------------------ reglas

        [Fact]
        public void HashtagSinNombreOSinPermisoNoSeGuarda() => Prueba.Ejecutar(1, Admin, AdminClave, GuardarHashtagInvalido);

        /// <summary>
        /// Saving is refused first for an empty name, then for a missing permission, and the form
        /// stays open with no new row.
        /// </summary>
        static async Task GuardarHashtagInvalido(Arranque a)
        {
            var listado = await AbrirConsola(a, "Hashtags de portada");
            listado.Boton("Agregar").SendClicked();
            await a.Esperar();
            var form = (GestionHashtagFormPage)a.PaginaActual;
            form.Boton("Agregar nuevo hashtag").SendClicked();
            await a.Esperar();
            Assert.Contains("Disculpa: Debe indicar el nombre del hashtag.", a.Alertas);

            // The hashtag permission is removed from stored data while the form is open, so the
            // next save is refused.
            Prueba.Datos.AsignarPermisos(1, 1, Prueba.Datos.PermisosDe(1, 1).Where(id => id != Permiso.Hashtag));
            form.Buscar<Entry>().Text = "sinpermiso";
            form.Boton("Agregar nuevo hashtag").SendClicked();
            await a.Esperar();
            Assert.Contains("Disculpa: No tiene permiso para realizar esta operación.", a.Alertas);
            Assert.Same(form, a.PaginaActual);
            // The hashtag row count stays at its starting value.
            Assert.Equal(5, Prueba.Datos.Filas("Hashtags").Count);
        }

        [Fact]
        public void PermisosParaUnCorreoNoRegistrado() => Prueba.Ejecutar(1, Admin, AdminClave, AsignarACorreoDesconocido);

        /// <summary>
        /// Permissions saved for an unknown address are refused and no permission row is added.
        /// </summary>
        static async Task AsignarACorreoDesconocido(Arranque a)
        {
            var pagina = await AbrirConsola(a, "Asignación de permisos");
            pagina.Buscar<Entry>().Text = "nadie@fenroza.test";
            pagina.Boton("Asignar").SendClicked();
            await a.Esperar();
            var ventana = (AsignacionDePermisosListadoPermisosView)a.PaginaActual;
            ventana.Descendientes().OfType<AsignacionDePermisosPermisoView>().First().Buscar<Switch>().IsToggled = true;
            ventana.Boton("Guardar").SendClicked();
            await a.Esperar();
            Assert.Contains("Disculpa: No hay un usuario registrado con la dirección de correo nadie@fenroza.test.", a.Alertas);
            // The single UsuariosPermisos row already present stays the only one.
            Assert.Single(Prueba.Datos.Filas("UsuariosPermisos"));
        }

        [Fact]
        public void SinElPermisoLaConsolaNoEntregaLosDatos() => Prueba.Ejecutar(1, Admin, AdminClave, ConsolaSinPermiso);

        /// <summary>
        /// Removing a permission in stored data makes the console return empty lists for it.
        /// </summary>
        static async Task ConsolaSinPermiso(Arranque a)
        {
            var reclamos = await AbrirConsola(a, "Reclamos y sugerencias");
            // One message is shown while the permission is still held.
            Assert.Single(reclamos.FindByName<StackLayout>("resultado").Children);
            // Removes both permissions tested here in one step.
            Prueba.Datos.AsignarPermisos(1, 1, Prueba.Datos.PermisosDe(1, 1).Where(id => id != Permiso.ReclamosYSugerencias && id != Permiso.FotosDePortada));
            reclamos.Boton("Actualizar").SendClicked();
            await a.Esperar();
            Assert.Empty(reclamos.FindByName<StackLayout>("resultado").Children);

            // Goes back to the console and opens the photo list, now also without permission.
            await a.Atras();
            await TocarOpcion(a, a.PaginaActual, "Fotos de portada");
            Assert.Empty(FilasDeFotos(a.PaginaActual));
        }
    }
}
