/*
 * Wraps one Linea for display in a list row, with display text built from its fields and two
 * commands that push pages onto the navigation it was given. Editing hands the same Linea object
 * and the parent list's view model to the form page, so changes made there land in the shared
 * Linea instance.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    /**
     * GestionLineaViewModel
     */
    public class GestionLineaViewModel : ViewModelBase
    {
        #region Attributes

        /// <summary>
        /// The parent list's view model, passed on to the edit form so the form can report back to
        /// the list after saving.
        /// </summary>
        GestionLineasViewModel GestionLineasViewModel;
        Linea Linea;

        #endregion

        #region Constructores

        public GestionLineaViewModel(INavigation navigation, GestionLineasViewModel GestionLineasViewModel, Linea Linea) {

            this.Navigation = navigation;
            this.GestionLineasViewModel = GestionLineasViewModel;
            this.Linea = Linea;
        }

        #endregion

        #region Getters And Setters

        public string CodigoAndNombre {
            get {
                // For example, Codigo "01" and Nombre "Ropa" give "01 - Ropa".
                return Linea.Codigo + " - " + Linea.Nombre;
            }
        }

        public string Nombre {
            get {
                return Linea.Nombre;
            }

            set {
                // Writes straight into the shared Linea and raises only "Nombre", so bindings to
                // CodigoAndNombre are not refreshed by this setter.
                Linea.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

        public string TextIsActiva {
            get {
                return "Activa: " + (Linea.IsActiva? "Si" : "No");
            }
        }

        #endregion

        #region Commands

        public ICommand CommandEditarLinea {
            get {
                return new DelegateCommand(async () => {
                    await EditarLineaAsync();
                });
            }
        }

        public ICommand CommandSubLineas {
            get {
                return new DelegateCommand(async () => {
                    await SubLineasAsync();
                });
            }
        }

        #endregion

        #region Metodos

        public async Task EditarLineaAsync() {
            await Navigation.PushAsync(new GestionLineaFormPage(this.GestionLineasViewModel,Linea));
        }

        public async Task SubLineasAsync() {
            // The sub-line page receives only the Linea, not the parent list's view model.
            await Navigation.PushAsync(new GestionSubLineasPage(Linea));
        }
        #endregion
    }
}
