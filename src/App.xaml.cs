/*
 * Initializes the media plugin and the store view model, sets an AppShell as the main page, then
 * decides how a hardware back press is handled. HandleBackButton returns false and sets
 * IsMinimizar when HomeContent.IsActivo is true, the shell is at its root page with no modals, and
 * TiendaOnlineViewModel.NoMinimizar is false. Otherwise OnBackPressed returns false while DoBack
 * finds a pushed page or a modal, and in every other case selects the first tab and returns true.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;

using Fenroza.Views;
using Fenroza.ViewModels;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace Fenroza
{
    public partial class App : Application
    {
        
        public App()
        {
            InitializeComponent();
            CrossMedia.Current.Initialize();
            TiendaOnlineViewModel.Current.Initialize();
            MainPage = new AppShell();
            IsMinimizar = false;

         
        }

        public async Task<bool> HandleBackButton()
        {

            var c = (NavigableElement)(MainPage as AppShell);
            var navigationCount = c.Navigation.NavigationStack.Count;
            var modalCount = c.Navigation.ModalStack.Count;

            if (HomeContent.IsActivo)
            {
                // Only one page on the stack and no modals counts as the root; with NoMinimizar
                // set, the press falls through to OnBackPressed.
                if (navigationCount == 1 && modalCount == 0 && !TiendaOnlineViewModel.NoMinimizar)
                {
                    IsMinimizar = true;
                    return false;
                }
                
            }
            return OnBackPressed();
        }

        protected virtual bool OnBackPressed()
        {

            if (DoBack)
            {

                return false;
            }
            (MainPage as AppShell).SeleccionarPrimerTab();


            return true;
        }

        public bool DoBack
        {
            get
            {


                var m = (MainPage as AppShell);
                if (m != null)
                {
                    var navigationCount = m.Navigation.NavigationStack.Count;
                    var modalCount = m.Navigation.ModalStack.Count;
                    return navigationCount > 1 || modalCount > 0;
                }
                // Without an AppShell main page this reports true, so OnBackPressed returns false
                // and no tab is selected.
                return true;
            }
        }
        public bool IsMinimizar { get; set; }
    }
}
