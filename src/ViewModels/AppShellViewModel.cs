/*
 * Backs the app shell. It exposes title-bar colours from WebService.Empresa, with fallbacks, a
 * cart title and whether Favorites is enabled. ActualizarVista re-raises the three colour
 * properties so the bar repaints after the company changes. Each constructor call replaces the
 * static Empresa with a fresh empty instance.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Views;
using System.Threading.Tasks;
using Fenroza.ViewModels.Lib;

namespace Fenroza.ViewModels
{
    public class AppShellViewModel : ViewModelBase
    {
        private AppShell appShell;
        /// <summary>
        /// This field is static and shared by every shell view model; each new instance resets it.
        /// </summary>
        public static Empresa Empresa;
        private string _TitleCarritoDeCompras;

        public AppShellViewModel(AppShell appShell)
        {
            this.appShell = appShell;
            
            Empresa = new Empresa();
            TitleCarritoDeCompras = "Carrito";
        }

        private async void Inicializar()
        {

        }


        public string TitleCarritoDeCompras
        {
            get { return "Carrito"; }
            set { _TitleCarritoDeCompras = value; this.RaisePropertyChanged("TitleCarritoDeCompras");  }
        }


        public async Task ActualizarVista()
        {
            RaisePropertyChanged("ColorFondoBarraDeTitulo");
            RaisePropertyChanged("ColorTextoBarraDeTitulo");
            RaisePropertyChanged("ColorTextoSinSeleccionarBarraDeTitulo");
        }

        /// <summary>
        /// It is enabled only for a session that is not a guest session, and it is read from the
        /// session on every access.
        /// </summary>
        public bool IsEnabledFavoritos { get => !UserSesion.userSesion.IsInvitado; }


        //Colores
        public string ColorFondoBarraDeTitulo { get => WebService.Empresa != null ? WebService.Empresa.ColorFondoBarraDeTitulo : "White" ; }
        /// <summary>
        /// Without a loaded company, the text falls back to "Black" and the unselected text to
        /// "Gray".
        /// </summary>
        public string ColorTextoBarraDeTitulo { get => WebService.Empresa != null ? WebService.Empresa.ColorTextoBarraDeTitulo : "Black"; }
        public string ColorTextoSinSeleccionarBarraDeTitulo { get => WebService.Empresa != null ? WebService.Empresa.ColorTextoSinSeleccionarBarraDeTitulo : "Gray"; }
    }
}
