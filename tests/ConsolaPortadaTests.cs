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

namespace Fenroza.Tests
{
    /// <summary>La consola, 2.ª parte (J40–J44): hashtags y fotos de portada, permisos, reclamos, búsquedas sin resultados.</summary>
    public class ConsolaPortadaTests
    {
        const string Admin = "admin@fenroza.test", AdminClave = "admin123";
        const string Cliente = "cliente@fenroza.test", ClienteClave = "cliente123";

        // ------------------------------------------------------------------ ayudas

        /// <summary>Pestaña Usuario → "Gestiones administrativas" → la opción dada (si se da).</summary>
        static async Task<Page> AbrirConsola(Arranque a, string opcion = null)
        {
            var shell = (AppShell)a.App.MainPage;
            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.First(t => t.Title == "Usuario");
            await a.Esperar();
            await TocarOpcion(a, a.PaginaActual, "Gestiones administrativas");
            Assert.IsType<GestionesAdministrativasPage>(a.PaginaActual);
            if (opcion != null)
                await TocarOpcion(a, a.PaginaActual, opcion);
            return a.PaginaActual;
        }

        static IEnumerable<MenuDelUsuarioItemViewModel> Opciones(Page pagina) =>
            pagina.Descendientes().OfType<ItemsView>().SelectMany(l => l.ItemsSource?.OfType<MenuDelUsuarioItemViewModel>() ?? Enumerable.Empty<MenuDelUsuarioItemViewModel>());

        static async Task TocarOpcion(Arranque a, Page pagina, string titulo)
        {
            View fila = null;
            foreach (var lista in pagina.Descendientes().OfType<ItemsView>())
                foreach (var opcion in (lista.ItemsSource?.OfType<MenuDelUsuarioItemViewModel>() ?? Enumerable.Empty<MenuDelUsuarioItemViewModel>()).Where(o => o.Nombre == titulo))
                    fila = lista.Elemento(opcion);
            Element elemento = fila ?? (Element)pagina.Descendientes().OfType<Label>().First(l => l.Text == titulo);
            var toque = new[] { elemento }.Concat(elemento.Descendientes()).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.Count > 0);
            for (var e = elemento; toque == null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.Count > 0) toque = v;
            toque.Tocar();
            await a.Esperar();
        }

        static Label Etiqueta(Element e, string texto) => e.Buscar<Label>(l => l.Text == texto);

        /// <summary>Los hashtags de la portada, en su orden, como los muestran sus fichas.</summary>
        static List<string> HashtagsEnLaPortada(Arranque a)
        {
            var lista = HomeContentActual(a).FindByName<ContentView>("hashtagsDePortadaView").FindByName<CollectionView>("filtros");
            return lista.ItemsSource.Cast<object>().Select(h => lista.Elemento(h).Buscar<Label>(l => (l.Text ?? "").StartsWith("#")).Text).ToList();
        }

        static HomeContent HomeContentActual(Arranque a)
        {
            var shell = (AppShell)a.App.MainPage;
            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.First(t => t.Title == "Inicio");
            return (HomeContent)shell.CurrentPage;
        }

        static GestionHashtagView FilaDeHashtag(Page listado, string nombre) =>
            listado.FindByName<StackLayout>("hashtags").Children.OfType<GestionHashtagView>()
                .Single(v => ((GestionHashtagViewModel)v.BindingContext).NombreConHashtag == "#" + nombre);

        // ------------------------------------------------------------------ J40 hashtags de portada

        [Fact]
        public void J40_HashtagDePortadaSeAgregaEditaOrdenaYElimina()
        {
            using var p = new Prueba();
            p.Recordar(1, Admin, AdminClave);
            p.Arrancar(AgregarEditarYSubirHashtag);
            var fila = Prueba.Datos.Filas("Hashtags").Single(h => h.Texto("Nombre") == "genericos");
            Assert.True(fila.Bool("IsActivo"));
            Assert.StartsWith("http://127.0.0.1:", fila.Texto("ImageSource"));
            Assert.Equal(new[] { "medicamentos", "ofertas", "genericos", "cuidadopersonal", "vitaminas" },
                Prueba.Datos.Filas("Hashtags").Where(h => h.Entero("EmpresaId") == 1).OrderBy(h => h.Entero("Orden")).Select(h => h.Texto("Nombre")));

            p.Arrancar(VerEnLaPortadaYEliminarHashtag);
            Assert.DoesNotContain(Prueba.Datos.Filas("Hashtags"), h => h.Texto("Nombre") == "genericos");

            p.Arrancar(PortadaSinElHashtag);
        }

        static async Task AgregarEditarYSubirHashtag(Arranque a)
        {
            var listado = await AbrirConsola(a, "Hashtags de portada");
            Assert.IsType<GestionHashtagListadoPage>(listado);
            Assert.Equal(4, listado.FindByName<StackLayout>("hashtags").Children.Count);

            listado.Boton("Agregar").SendClicked();
            await a.Esperar();
            var form = Assert.IsType<GestionHashtagFormPage>(a.PaginaActual);
            Prueba.Foto();
            form.Boton("Cargar imagen").SendClicked();
            await a.Esperar();
            form.Buscar<Entry>().Text = "generico";
            form.Buscar<Switch>().IsToggled = true;
            form.Boton("Agregar nuevo hashtag").SendClicked();
            await a.Esperar();
            Assert.Same(listado, a.PaginaActual);

            ((ContentView)FilaDeHashtag(listado, "generico")).Content.Tocar();
            await a.Esperar();
            form = Assert.IsType<GestionHashtagFormPage>(a.PaginaActual);
            Assert.Equal("Editar hashtag de portada", form.Title);
            form.Buscar<Entry>().Text = "genericos";
            form.Boton("Guardar cambios").SendClicked();
            await a.Esperar();
            Assert.Same(listado, a.PaginaActual);

            ((View)Etiqueta(listado, "Cambiar orden").Parent).Tocar();
            await a.Esperar();
            ((ContentView)FilaDeHashtag(listado, "genericos")).Content.Tocar();
            var subir = listado.Buscar<Label>(l => l.Text == "\uF062");
            subir.Tocar();
            subir.Tocar();
            Etiqueta(listado, "Aplicar").Tocar();
            await a.Esperar();
            Assert.Contains("Exito: Se cambió el orden de los hashtags de portada", a.Alertas);
            Assert.Equal(new[] { "#medicamentos", "#ofertas", "#genericos", "#cuidadopersonal", "#vitaminas (Desactivado)" },
                listado.FindByName<StackLayout>("hashtags").Children.Select(v => ((GestionHashtagViewModel)v.BindingContext).NombreConHashtagAndStatus));
        }

        static async Task VerEnLaPortadaYEliminarHashtag(Arranque a)
        {
            Assert.Equal(new[] { "#medicamentos", "#ofertas", "#genericos", "#cuidadopersonal" }, HashtagsEnLaPortada(a));

            var listado = await AbrirConsola(a, "Hashtags de portada");
            ((ContentView)FilaDeHashtag(listado, "genericos")).Content.Tocar();
            await a.Esperar();
            var form = Assert.IsType<GestionHashtagFormPage>(a.PaginaActual);
            a.Respuestas.Enqueue("Si");
            form.Boton("Eliminar hashtag").SendClicked();
            await a.Esperar();
            Assert.Same(listado, a.PaginaActual);
            Assert.Equal(4, listado.FindByName<StackLayout>("hashtags").Children.Count);
        }

        static Task PortadaSinElHashtag(Arranque a)
        {
            Assert.Equal(new[] { "#medicamentos", "#ofertas", "#cuidadopersonal" }, HashtagsEnLaPortada(a));
            return Task.CompletedTask;
        }
    }
}
