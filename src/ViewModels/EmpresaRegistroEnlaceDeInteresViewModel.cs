/*
 * Presents one link of interest as a list row. Its properties read the EnlaceDeInteres on every
 * get without change events. It offers two commands: one pushes the link form with the parent list
 * view model and this link, and the other opens the link's address in the system handler. The link
 * passed in must not be null.
 */
using Acr.UserDialogs;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroEnlaceDeInteresViewModel : ViewModelBase
    {
        private EmpresaRegistroEnlacesDeInteresViewModel EmpresaRegistroEnlacesDeInteresViewModel;
        private EnlaceDeInteres EnlaceDeInteres;


        public EmpresaRegistroEnlaceDeInteresViewModel(INavigation navigation, 
            EmpresaRegistroEnlacesDeInteresViewModel EmpresaRegistroEnlacesDeInteresViewModel, EnlaceDeInteres EnlaceDeInteres)
        {
            this.Navigation = navigation;
            // The parent is kept only to pass it to the edit form, which adds or reloads through
            // it.
            this.EmpresaRegistroEnlacesDeInteresViewModel = EmpresaRegistroEnlacesDeInteresViewModel;
            this.EnlaceDeInteres = EnlaceDeInteres;
        }

        public string Nombre
        {
            get
            {
                return this.EnlaceDeInteres.Nombre;
            }
        }

        public string Descripcion
        {
            get
            {
                return this.EnlaceDeInteres.Descripcion;
            }
        }

        /// <summary>
        /// Lets the view hide the description line: false for null or empty text, true for anything
        /// else, including spaces only.
        /// </summary>
        public bool IsVisibleDescripcion
        {
            get
            {
                if(!string.IsNullOrEmpty(this.EnlaceDeInteres.Descripcion))
                {
                    return true;
                }
                return false;
            }
        }

        public string Url
        {
            get
            {
                return this.EnlaceDeInteres.Url;
            }
        }

        public string TextIsActivoAndCantVisualizaciones
        {
            get
            {
                // Uses four spaces between the parts, so an active link with ContViews 7 gives
                // "Activo: Si    Cant. visualizaciones: 7".
                return "Activo: " + (this.EnlaceDeInteres.IsActivo ? "Si" : "No")
                    + "    Cant. visualizaciones: " + this.EnlaceDeInteres.ContViews;
            }
        }

        public ICommand CommandEditarEnlaceDeInteres
        {
            get
            {
                // Each read returns a new DelegateCommand bound to this row's link.
                return new DelegateCommand(async () => await EditarEnlaceDeInteresAsync());
            }
        }

        public async Task EditarEnlaceDeInteresAsync()
        {
            await this.Navigation.PushAsync(new EmpresaRegistroFormEnlaceDeInteresPage(this.EmpresaRegistroEnlacesDeInteresViewModel, this.EnlaceDeInteres));
        }

        /// <summary>
        /// A new command is built on each read; executing it runs AbriUrlAsync.
        /// </summary>
        public ICommand CommandAbriUrl
        {
            get
            {
                return new DelegateCommand(async () => await AbriUrlAsync());
            }
        }

        /// <summary>
        /// Empty or null Url does nothing. Any other text is opened only if it parses as an
        /// absolute URI; otherwise nothing happens.
        /// </summary>
        public async Task AbriUrlAsync()
        {
            Uri uri;
            if(!string.IsNullOrEmpty(this.EnlaceDeInteres.Url) && Uri.TryCreate(this.EnlaceDeInteres.Url, UriKind.Absolute, out uri))
            {
                // The parsed absolute Uri is handed to Device.OpenUri, which asks the platform to
                // open it.
                Device.OpenUri(uri);
            }
        }
    }
}
