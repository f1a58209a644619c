/*
 * Holds the Lineas of one Empresa, loaded once when the object is built, and coordinates adding
 * and editing them. It takes its navigation from the IViewModel it is given and asks that same
 * object to redraw after changes. The form page opened from here receives this instance, and
 * AddLinea and ReloadLineas both end by refreshing the parent view and popping one page off the
 * stack.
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
     * GestionLineasViewModel
     */
    public class GestionLineasViewModel : ViewModelBase
    {
        #region Attributes

        IViewModel IViewModel;

        Empresa Empresa;

        public List<Linea> _Lineas;

        #endregion

        #region Constructores

        public GestionLineasViewModel(IViewModel IViewModel,Empresa Empresa) {
            this.IViewModel = IViewModel;
            // Navigation is taken from the supplied IViewModel, so that object must already be
            // able to return its navigation when this constructor runs.
            this.Navigation = IViewModel.GetNavigation();

            this.Empresa = Empresa;

            // The list is fetched once, here, through a synchronous call; later additions are made
            // in memory only.
            Lineas = new ColeccionWebService().GetListLineas(Empresa.EmpresaId);
        }

        #endregion

        #region Getters and Setters

        public string NombreDeLaEmpresa {
            get {
                return Empresa.Nombre;
            }
        }


        public List<Linea> Lineas
        {
            get
            {
                return this._Lineas;
            }
            set
            {
                this._Lineas = value;
                RaisePropertyChanged("Lineas");
            }
        }

        public int EmpresaId {
            get {
                return Empresa.EmpresaId;
            }
        }

        #endregion

        #region Commands

        public ICommand CommandAgregarNuevaLinea {
            get {
                return new DelegateCommand(async () => {
                    await AgregarNuevaLineaAsync();
                });
            }
        }

        #endregion

        #region Metodos

        private async Task AgregarNuevaLineaAsync() {
            // Unlike the edit path in GestionLineaViewModel, no Linea is passed here, only this
            // parent view model.
            await Navigation.PushAsync(new GestionLineaFormPage(this));
        }

        internal void AddLinea(Linea linea)
        {
            // Appends to the existing list in place instead of assigning Lineas, so the "Lineas"
            // notification is not raised; the visible refresh comes from ReloadVista inside
            // ReloadLineas.
            Lineas.Add(linea);
            ReloadLineas();
        }

        /// <summary>
        /// Refreshes the parent view first and then pops the top page. Because this is async void,
        /// callers return before the pop completes.
        /// </summary>
        internal async void ReloadLineas()
        {
            //Cargamos la vista actualizada del padre
            IViewModel.ReloadVista();
            //Por último retrocedemos un nivel
            await Navigation.PopAsync();
        }

        #endregion
    }
}
