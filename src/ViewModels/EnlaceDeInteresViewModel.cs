/*
 * Wraps one link of interest for display. Name and description come straight from the
 * EnlaceDeInteres, the description is shown only when it has text, and the command opens the
 * link's Url through the platform.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Fenroza.ViewModels
{
    public class EnlaceDeInteresViewModel : ViewModelBase
    {
        public EnlaceDeInteresViewModel(INavigation navigation, EnlaceDeInteres enlaceDeInteres)
        {
            Navigation = navigation;
            this.enlaceDeInteres = enlaceDeInteres;
        }

        EnlaceDeInteres enlaceDeInteres;

        /// <summary>
        /// True for any non-empty text, so a description made only of spaces still counts as
        /// visible.
        /// </summary>
        public bool IsVisibleDescripcion
        {
            get 
            {
                if (!string.IsNullOrEmpty(enlaceDeInteres.Descripcion)) 
                {
                    return true;
                }
                return false;
            }
        }

        public string Nombre { get { return enlaceDeInteres.Nombre; } }
        public string Descripcion { get { return enlaceDeInteres.Descripcion; } }


        public ICommand CommandAbrirUrl => new DelegateCommand(async () => await AbrirUrlAsyc());

        /// <summary>
        /// A null or empty Url does nothing, nor does a non-empty Url that is not absolute.
        /// </summary>
        private async Task AbrirUrlAsyc()
        {
            Uri uri;
            if (!string.IsNullOrEmpty(enlaceDeInteres.Url) && Uri.TryCreate(enlaceDeInteres.Url, UriKind.Absolute, out uri)) 
            {
                // Device.OpenUri hands the parsed absolute uri to the platform to open.
                Device.OpenUri(uri);
            }
        }
    }
}
