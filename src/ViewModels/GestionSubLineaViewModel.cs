/*
 * Wraps one SubLinea for a list row, showing its code, name and active state, and offers one
 * command that opens the edit form. The form receives the parent GestionSubLineasViewModel and
 * this same SubLinea instance, so edits made there appear in the shared object behind this row.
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
     * GestionSubLineaViewModel
     */
    public class GestionSubLineaViewModel : ViewModelBase
    {
        #region Attributes

        GestionSubLineasViewModel GestionSubLineasViewModel;
        SubLinea SubLinea;

        #endregion

        #region Constructores

        public GestionSubLineaViewModel(INavigation navigation, GestionSubLineasViewModel GestionSubLineasViewModel, SubLinea SubLinea) {

            this.Navigation = navigation;
            this.GestionSubLineasViewModel = GestionSubLineasViewModel;
            this.SubLinea = SubLinea;
        }

        #endregion

        #region Getters And Setters

        public string CodigoAndNombre {
            get {
                // For example, Codigo "A1" and Nombre "Camisas" give "A1 - Camisas".
                return SubLinea.Codigo + " - " + SubLinea.Nombre;
            }
        }

        public string Nombre {
            get {
                return SubLinea.Nombre;
            }

            set {
                // Writes into the shared SubLinea and raises only "Nombre"; CodigoAndNombre is not
                // re-raised.
                SubLinea.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

        public string TextIsActiva {
            get {
                // Shows "Activa: Si" or "Activa: No" depending on the flag.
                return "Activa: " + (SubLinea.IsActiva? "Si" : "No");
            }
        }

        #endregion

        #region Commands

        public ICommand CommandEditarSubLinea {
            get {
                return new DelegateCommand(async () => {
                    await EditarSubLineaAsync();
                });
            }
        }

        #endregion

        #region Metodos

        public async Task EditarSubLineaAsync() {
            // Pushes onto the navigation given to this row's constructor and passes the existing
            // SubLinea, which puts the form into edit mode.
            await Navigation.PushAsync(new GestionSubLineaFormPage(this.GestionSubLineasViewModel,SubLinea));
        }
        #endregion
    }
}
