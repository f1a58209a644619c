using System.Linq;
using System.Threading.Tasks;
using Fenroza.Host;
using Fenroza.ViewModels;
using Fenroza.Views;
using Xamarin.Forms;
using Xunit;

namespace Fenroza.Tests
{
    /// <summary>La consola de administración (Usuario → "Gestiones administrativas") y los iconos de administración de las tarjetas: J33–J39.</summary>
    public class ConsolaTests
    {
        const string Admin = "admin@fenroza.test", Clave = "admin123";

        /// <summary>Pestaña Usuario → "Gestiones administrativas": la página de la consola.</summary>
        static async Task<GestionesAdministrativasPage> AbrirConsola(Arranque a)
        {
            var shell = (AppShell)a.App.MainPage;
            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items[2];
            await a.Esperar();
            await TocarOpcion(a, a.PaginaActual, "Gestiones administrativas");
            return Assert.IsType<GestionesAdministrativasPage>(a.PaginaActual);
        }

        /// <summary>Toca la opción de menú (MenuDelUsuarioItemViewModel) de ese nombre en la lista de la página.</summary>
        static async Task TocarOpcion(Arranque a, Page pagina, string nombre)
        {
            foreach (var lista in pagina.Descendientes().OfType<ItemsView>().Where(l => l.ItemsSource != null))
            {
                var opcion = lista.ItemsSource.OfType<MenuDelUsuarioItemViewModel>().FirstOrDefault(o => o.Nombre == nombre);
                if (opcion == null) continue;
                Tocable(lista.Elemento(opcion)).Tocar();
                await a.Esperar();
                return;
            }
            Assert.Fail("No está la opción " + nombre + "\n" + a.Pantalla());
        }

        /// <summary>El primer elemento (él o uno de dentro) que tiene un gesto de toque.</summary>
        static View Tocable(View vista) =>
            new Element[] { vista }.Concat(vista.Descendientes()).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        static string[] Opciones(GestionesAdministrativasPage consola) =>
            ((GestionesAdministrativasViewModel)consola.BindingContext).OpcionesAdministrativas.Select(o => o.Nombre).ToArray();

        // ---------------------------------------------------------------- J33

        [Fact]
        public void J33_LaConsolaListaUnaOpcionPorPermiso()
        {
            Prueba.Ejecutar(1, Admin, Clave, ConsolaDelAdministrador);

            using var prueba = new Prueba();
            Prueba.Datos.AsignarPermisos(2, 1, new[] { 15, 13 });
            prueba.Recordar(1, "cliente@fenroza.test", "cliente123");
            prueba.Arrancar(ConsolaConDosPermisos);
        }

        static async Task ConsolaDelAdministrador(Arranque a)
        {
            var consola = await AbrirConsola(a);
            Assert.Equal(new[]
            {
                "Modificar registro de empresa", "Líneas y sub-líneas", "Fichas de productos y servicios",
                "Inventario de productos y servicios", "Pedidos recibidos", "Pagos recibidos", "Inter-empresas",
                "Fotos de portada", "Hashtags de portada", "Reclamos y sugerencias", "Facturar pedidos",
                "Despacho de pedidos", "Busquedas sin resultados", "Asignación de permisos"
            }, Opciones(consola));
        }

        static async Task ConsolaConDosPermisos(Arranque a)
        {
            var consola = await AbrirConsola(a);
            Assert.Equal(new[] { "Líneas y sub-líneas", "Fichas de productos y servicios" }, Opciones(consola));
        }
    }
}
