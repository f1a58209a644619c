/*
 * Checks the app's first start and the back key through Prueba.Ejecutar, which hands each scenario
 * an Arranque. On start the shell shows three tabs, with the store list as the only popup.
 * Pressing back then closes that popup and is refused on Inicio once nothing is left. It also pops
 * a pushed page and returns from another tab to Inicio.
 */
using System.Linq;
using System.Threading.Tasks;
using Fenroza.Host;
using Fenroza.Views;
using Xamarin.Forms;
using Xunit;

namespace Fenroza.Tests
{
    public class ArranqueTests
    {
        [Fact]
        public void PrimerArranqueMuestraLasPestanasYLaListaDeTiendas() => Prueba.Ejecutar(PrimerArranque);

        static Task PrimerArranque(Arranque a)
        {
            var shell = Assert.IsType<AppShell>(a.App.MainPage);
            Assert.Equal(new[] { "Inicio", "Carrito", "Usuario" }, shell.CurrentItem.Items.Select(t => t.Title));
            Assert.True(HomeContent.IsActivo);
            Assert.IsType<EmpresasPage>(a.Popups.PopupStack.Single());
            // The store list starts filled with the two stores of the test data.
            Assert.Equal(2, EmpresasPage.Current.Buscar<CollectionView>().ItemsSource.Cast<object>().Count());
            return Task.CompletedTask;
        }

        [Fact]
        public void J45_LaTeclaAtras() => Prueba.Ejecutar(TeclaAtras);

        static async Task TeclaAtras(Arranque a)
        {
            var shell = (AppShell)a.App.MainPage;
            Assert.True(await a.Atras());
            Assert.Empty(a.Popups.PopupStack);

            Assert.False(await a.Atras());

            await shell.Navigation.PushAsync(new ContentPage { Title = "Otra" });
            Assert.True(await a.Atras());
            Assert.Single(shell.Navigation.NavigationStack);

            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items[2];
            await a.Esperar();
            Assert.True(await a.Atras());
            Assert.Equal("Inicio", shell.CurrentItem.CurrentItem.Title);
        }
    }
}
