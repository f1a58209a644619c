/*
 * Holds the sub-lines of one Linea, loaded once from the server when the object is built, and
 * coordinates creating and editing them. Navigation and view refreshes go through the IViewModel
 * supplied by the caller. GestionSubLineaFormViewModel calls AddSubLinea after a create and
 * ReloadSubLineas after an edit. Both end by refreshing the parent view and popping one page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    /**
     * GestionSubLineasViewModel
     */
    public class GestionSubLineasViewModel : ViewModelBase
    {
        #region Attributes

        IViewModel IViewModel;

        Linea Linea;

        public List<SubLinea> _SubLineas;

        #endregion

        #region Constructores

        public GestionSubLineasViewModel(IViewModel IViewModel,Linea Linea) {
            this.IViewModel = IViewModel;
            // Navigation comes from the supplied IViewModel, so that object must already be able
            // to return it when this constructor runs.
            this.Navigation = IViewModel.GetNavigation();

            this.Linea = Linea;

            // Both the company id and the line id come from the Linea, so it must carry EmpresaId
            // and Id before this view model is built. The fetch is synchronous and happens once.
            SubLineas = new ColeccionWebService().GetListSubLineas(Linea.EmpresaId, Linea.Id);
        }

        #endregion

        #region Getters and Setters

        public string LineaNombre {
            get {
                return Linea.Nombre;
            }
        }


        public List<SubLinea> SubLineas
        {
            get
            {
                return this._SubLineas;
            }
            set
            {
                this._SubLineas = value;
                RaisePropertyChanged("SubLineas");
            }
        }

        public int EmpresaId {
            get {
                return Linea.EmpresaId;
            }
        }

        /// <summary>
        /// Read by the form when saving, both as a request parameter and to set LineaId on a new
        /// SubLinea.
        /// </summary>
        public int LineaId
        {
            get
            {
                return Linea.Id;
            }
        }

        #endregion

        #region Commands

        public ICommand CommandAgregarNuevaSubLinea {
            get {
                return new DelegateCommand(async () => {
                    await AgregarNuevaSubLineaAsync();
                });
            }
        }

        #endregion

        #region Metodos

        private async Task AgregarNuevaSubLineaAsync() {
            // Passes no SubLinea, which GestionSubLineaFormViewModel treats as a new item.
            await Navigation.PushAsync(new GestionSubLineaFormPage(this));
        }

        internal void AddSubLinea(SubLinea SubLinea)
        {
            // Appends in place without assigning SubLineas, so the "SubLineas" notification is not
            // raised; the visible refresh comes from ReloadVista.
            SubLineas.Add(SubLinea);
            ReloadSubLineas();
        }

        /// <summary>
        /// Reloads the parent view before popping the form. Because this is async void, the form's
        /// save method continues, and hides its loading dialog, before the pop completes.
        /// </summary>
        internal async void ReloadSubLineas()
        {
            //Cargamos la vista actualizada del padre
            IViewModel.ReloadVista();
            //Por último retrocedemos un nivel
            await Navigation.PopAsync();
        }

        #endregion
    }
}
