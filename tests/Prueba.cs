using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Threading.Tasks;
using ApiRest;
using Fenroza.Host;
using Fenroza.ViewModels;
using Fenroza.Views;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenroza.Tests
{
    /// <summary>
    /// Un ApiRest nuevo en un puerto libre y una carpeta de datos nueva. Cada Arrancar es un arranque nuevo de la app,
    /// como abrirla otra vez en el teléfono: la app, Xamarin.Forms y los sustitutos se cargan de nuevo, sin nada estático
    /// del arranque anterior; la carpeta de datos (SecureStorage) queda entre arranques.
    /// </summary>
    public sealed class Prueba : IDisposable
    {
        readonly WebApplication api;
        readonly string carpeta = Path.Combine(Path.GetTempPath(), "fenroza-" + Guid.NewGuid().ToString("N"));

        public Prueba()
        {
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            api = Servidor.Iniciar("http://127.0.0.1:" + puerto);
            AppContext.SetData("Fenroza.Pruebas.Api", api);
            Environment.SetEnvironmentVariable("FENROZA_API", "http://127.0.0.1:" + puerto + Servidor.RutaScripts);
            Environment.SetEnvironmentVariable("FENROZA_DATOS", carpeta);
            Environment.SetEnvironmentVariable("FENROZA_FOTO", null);
        }

        /// <summary>Los datos de ApiRest, para mirar lo que se guardó.</summary>
        public static Almacen Datos => Servidor.Datos((WebApplication)AppContext.GetData("Fenroza.Pruebas.Api"));

        /// <summary>Una prueba de un solo arranque.</summary>
        public static void Ejecutar(Func<Arranque, Task> cuerpo, params string[] args)
        {
            using (var prueba = new Prueba())
                prueba.Arrancar(cuerpo, args);
        }

        /// <summary>
        /// Deja en el dispositivo la tienda abierta (si se da) y las credenciales (si se dan), como tras un uso anterior de la app:
        /// el próximo arranque abre esa tienda e inicia la sesión en silencio.
        /// </summary>
        public void Recordar(int? empresaId, string usuario = null, string password = null)
        {
            if (empresaId != null)
                Xamarin.Essentials.SecureStorage.SetAsync("UltimoEmpresaId", empresaId.ToString()).Wait();
            if (usuario != null)
            {
                Xamarin.Essentials.SecureStorage.SetAsync("Username", usuario).Wait();
                Xamarin.Essentials.SecureStorage.SetAsync("Password", password).Wait();
            }
        }

        /// <summary>Una prueba de un solo arranque en una tienda ya elegida, con la sesión de un usuario si se da.</summary>
        public static void Ejecutar(int empresaId, string usuario, string password, Func<Arranque, Task> cuerpo)
        {
            using (var prueba = new Prueba())
            {
                prueba.Recordar(empresaId, usuario, password);
                prueba.Arrancar(cuerpo);
            }
        }

        /// <summary>
        /// Arranca la app desde el host y ejecuta el cuerpo, un método estático de una clase de pruebas, en su hilo de interfaz.
        /// </summary>
        public void Arrancar(Func<Arranque, Task> cuerpo, params string[] args)
        {
            var contexto = new ContextoNuevo();
            var clase = contexto.LoadFromAssemblyPath(typeof(Prueba).Assembly.Location).GetType(cuerpo.Method.DeclaringType.FullName);
            var metodo = clase.GetMethod(cuerpo.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var arrancar = clase.Assembly.GetType(typeof(Prueba).FullName).GetMethod(nameof(ArrancarAqui), BindingFlags.Static | BindingFlags.NonPublic);
            using (contexto.EnterContextualReflection())
            {
                try { arrancar.Invoke(null, new object[] { metodo, args }); }
                catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
            }
        }

        static void ArrancarAqui(MethodInfo metodo, string[] args)
        {
            Arranque.Ejecutar(args, arranque => (Task)metodo.Invoke(null, new object[] { arranque }));
        }

        /// <summary>Escribe una foto en la carpeta de datos y la deja como la que la cámara y la galería entregan.</summary>
        public static string Foto()
        {
            var archivo = Path.Combine(Environment.GetEnvironmentVariable("FENROZA_DATOS"), "foto.png");
            File.WriteAllBytes(archivo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
            Environment.SetEnvironmentVariable("FENROZA_FOTO", archivo);
            return archivo;
        }

        public void Dispose()
        {
            api.DisposeAsync().AsTask().GetAwaiter().GetResult();
            if (Directory.Exists(carpeta))
                Directory.Delete(carpeta, true);
        }

        /// <summary>Carga de nuevo la app, Xamarin.Forms, el host y los sustitutos; lo demás se comparte.</summary>
        class ContextoNuevo : AssemblyLoadContext
        {
            static readonly string bin = Path.GetDirectoryName(typeof(Prueba).Assembly.Location);

            protected override Assembly Load(AssemblyName nombre)
            {
                var archivo = Path.Combine(bin, nombre.Name + ".dll");
                bool compartido = new[] { "System", "Microsoft", "xunit", "ApiRest", "Newtonsoft" }.Any(n => nombre.Name.StartsWith(n));
                return compartido || !File.Exists(archivo) ? null : LoadFromAssemblyPath(archivo);
            }
        }
    }

    public static class Pantallas
    {
        /// <summary>Construye un elemento de una lista con plantilla, como lo haría el renderer, con el dato como contexto.</summary>
        public static View Elemento(this ItemsView lista, object dato)
        {
            var plantilla = lista.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(dato, lista) : lista.ItemTemplate;
            var vista = (View)plantilla.CreateContent();
            vista.BindingContext = dato;
            return vista;
        }

        public static T Buscar<T>(this Element elemento, Func<T, bool> condicion = null) where T : Element =>
            elemento.Descendientes().OfType<T>().First(e => condicion == null || condicion(e));

        public static Button Boton(this Element elemento, string texto) => elemento.Buscar<Button>(b => b.Text == texto);

        /// <summary>La etiqueta con ese texto.</summary>
        public static Label Etiqueta(this Element elemento, string texto) => elemento.Buscar<Label>(l => l.Text == texto);

        /// <summary>La vista misma o la primera de dentro que tiene un gesto de toque.</summary>
        public static View Tocable(this View vista) =>
            new Element[] { vista }.Concat(vista.Descendientes()).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        /// <summary>Construye el elemento de la lista para ese dato y lo toca como el dedo (su vista tocable).</summary>
        public static async Task TocarElemento(Arranque a, ItemsView lista, object dato)
        {
            lista.Elemento(dato).Tocable().Tocar();
            await a.Esperar();
        }

        /// <summary>Elige la pestaña del Shell con ese título ("Inicio", "Carrito", "Usuario") y devuelve su página.</summary>
        public static async Task<Page> Pestana(Arranque a, string titulo)
        {
            var shell = (Shell)a.App.MainPage;
            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.Single(t => t.Title == titulo);
            await a.Esperar();
            return shell.CurrentPage;
        }

        /// <summary>La pestaña Usuario: el menú del usuario.</summary>
        public static async Task<MenuDelUsuarioPage> PestanaUsuario(Arranque a) => Assert.IsType<MenuDelUsuarioPage>(await Pestana(a, "Usuario"));

        /// <summary>Las opciones de menú (MenuDelUsuarioItemViewModel) de las listas de la página, en su orden.</summary>
        public static IEnumerable<MenuDelUsuarioItemViewModel> Opciones(this Page pagina) =>
            pagina.Descendientes().OfType<ItemsView>().SelectMany(l => l.ItemsSource?.OfType<MenuDelUsuarioItemViewModel>() ?? Enumerable.Empty<MenuDelUsuarioItemViewModel>());

        /// <summary>Toca la opción de menú de ese nombre en la página (su fila, construida desde la plantilla de su lista).</summary>
        public static async Task TocarOpcion(Arranque a, Page pagina, string nombre)
        {
            var lista = pagina.Descendientes().OfType<ItemsView>().SingleOrDefault(l => l.ItemsSource?.OfType<MenuDelUsuarioItemViewModel>().Any(o => o.Nombre == nombre) == true);
            if (lista == null)
                Assert.Fail("No está la opción " + nombre + "\n" + a.Pantalla());
            await TocarElemento(a, lista, lista.ItemsSource.OfType<MenuDelUsuarioItemViewModel>().Single(o => o.Nombre == nombre));
        }

        /// <summary>Pestaña Usuario → la opción del menú con ese nombre; devuelve la página a la vista.</summary>
        public static async Task<Page> OpcionDelUsuario(Arranque a, string nombre)
        {
            await TocarOpcion(a, await PestanaUsuario(a), nombre);
            return a.PaginaActual;
        }

        /// <summary>Pestaña Usuario → "Gestiones administrativas" (la consola) → la opción dada, si se da; devuelve la página a la vista.</summary>
        public static async Task<Page> AbrirConsola(Arranque a, string opcion = null)
        {
            var consola = Assert.IsType<GestionesAdministrativasPage>(await OpcionDelUsuario(a, "Gestiones administrativas"));
            if (opcion != null)
                await TocarOpcion(a, consola, opcion);
            return a.PaginaActual;
        }
    }
}
