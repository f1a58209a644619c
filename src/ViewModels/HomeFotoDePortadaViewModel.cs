/*
 * Wraps one cover photo for the home screen, adding a bindable opacity value and a command that
 * opens the photo's Url with the device. Opacity starts at 1 in both constructors.
 * AplicarEfectOpacity hands this instance, as IEfectOpacity, to an EfectoOpacity and awaits its
 * effect.
 */
using Fenroza.Lib.Clases;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HomeFotoDePortadaViewModel : FotoDePortadaViewModel, IEfectOpacity
    {
        private decimal _ValueOpacity;
        public HomeFotoDePortadaViewModel()
        {
            this.ValueOpacity = 1;
        }

        /// <summary>
        /// async void, so callers cannot await the effect, and control returns to them at the first
        /// await.
        /// </summary>
        public async void AplicarEfectOpacity()
        {
            EfectoOpacity efectoOpacity = new EfectoOpacity(this);
            await efectoOpacity.AplicarEfect();
        }

        /// <summary>
        /// The photo's data is handled by the base FotoDePortadaViewModel; this constructor only
        /// adds the opacity start value.
        /// </summary>
        public HomeFotoDePortadaViewModel(FotoDePortada fotoDePortada) : base(fotoDePortada)
        {
            ValueOpacity = 1;
        }

        #region Commands
        public ICommand CommandAbrirUrl
        {
            get
            {
                return new DelegateCommand(async () =>
               {
                   await AbrirUrlAsync();
               });
            }
        }
        #endregion
        /// <summary>
        /// Raises ValueOpacity on every set, even when the value is unchanged.
        /// </summary>
        public decimal ValueOpacity
        {
            get
            {
                return _ValueOpacity;
            }
            set
            {
                _ValueOpacity = value;
                RaisePropertyChanged("ValueOpacity");
            }
        }

        private async Task AbrirUrlAsync()
        {
            // An empty or null Url makes the tap do nothing. A malformed non-empty Url is
            // ignored as well.
            if (!String.IsNullOrEmpty(this.Url) && Uri.TryCreate(Url, UriKind.Absolute, out Uri uri))
            {
                Device.OpenUri(uri);
            }
        }
    }
}
