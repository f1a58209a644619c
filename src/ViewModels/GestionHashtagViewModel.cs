/*
 * Wraps one Hashtag as a row in the list, exposing read-only display values and two actions.
 * Tapping the row opens the edit form, or in reorder mode it becomes the list's selection and
 * takes the highlight from the previous row. The colour comes from comparing this hashtag with the
 * list's HashtagSeleccionado.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionHashtagViewModel : ViewModelBase
    {
        private GestionHashtagListadoViewModel GestionHashtagListadoViewModel;
        private Hashtag Hashtag;

        public GestionHashtagViewModel(INavigation navigation, GestionHashtagListadoViewModel GestionHashtagListadoViewModel, Hashtag Hashtag) 
        {
            Navigation = navigation;
            this.GestionHashtagListadoViewModel = GestionHashtagListadoViewModel;
            this.Hashtag = Hashtag;
        }

        public string ImageSource
        {
            get
            {
                return Hashtag.ImageSource;
            }
        }

        public string NombreConHashtag
        {
            get
            {
                return "#"+Hashtag.Nombre;
            }
        }

        /// <summary>
        /// An inactive hashtag named "verano" shows as "#verano (Desactivado)".
        /// </summary>
        public string NombreConHashtagAndStatus
        {
            get
            {
                string nombre = NombreConHashtag;
                if (Hashtag.IsActivo == false)
                {
                    nombre = nombre + " (Desactivado)";
                }
                return nombre;
            }
        }

        public int ContViews
        {
            get
            {
                return Hashtag.ContViews;
            }
        }

        public int CantProductos
        {
            get
            {
                return Hashtag.CantProductos;
            }
        }

        private string _ColorDeSeleccion;
        /// <summary>
        /// The getter returns Yellow first when the list's selection is this same Hashtag instance.
        /// Otherwise it returns the stored colour, or White when none is stored. The setter mainly
        /// raises PropertyChanged so the binding reads the value again.
        /// </summary>
        public string ColorDeSeleccion
        {
            set
            {
                _ColorDeSeleccion = value;
                RaisePropertyChanged("ColorDeSeleccion");
            }
            get
            {
                if (GestionHashtagListadoViewModel.HashtagSeleccionado != null && GestionHashtagListadoViewModel.HashtagSeleccionado == Hashtag)
                {
                    return "Yellow";
                }
                else
                {
                    if (string.IsNullOrEmpty(_ColorDeSeleccion))
                    {
                        return "White";
                    }
                    return _ColorDeSeleccion;
                }
            } 
        }

        public ICommand CommandVerProductos
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await VerProductosAsync();
                });
            }
        }

        public async Task VerProductosAsync()
        {
            // Opens the page of products filtered by this hashtag, which is available in either
            // mode.
            ProductosFiltradosPorHashtag pageProductosFiltradosPorHashtag = new ProductosFiltradosPorHashtag(Hashtag);
            await Navigation.PushAsync(pageProductosFiltradosPorHashtag);
        }

        public ICommand CommandEditarHasgtag
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await EditarHashtagAsync();
                });
            }
        }

        /// <summary>
        /// The selection is set before Seleccionar, so the getter yields Yellow. The previous row's
        /// DesSeleccionar makes it read its colour again, and it gets White because it is no longer
        /// the selection.
        /// </summary>
        private async Task EditarHashtagAsync()
        {
            if (GestionHashtagListadoViewModel.IsCambiarOrden == false)
            {
                await Navigation.PushAsync(new GestionHashtagFormPage(GestionHashtagListadoViewModel, Hashtag));
            }
            else
            {
                GestionHashtagListadoViewModel.HashtagSeleccionado = Hashtag;

                if (GestionHashtagListadoViewModel.GestionHashtagViewModelSeleccionado != null)
                {
                    GestionHashtagListadoViewModel.GestionHashtagViewModelSeleccionado.DesSeleccionar();
                }
                GestionHashtagListadoViewModel.GestionHashtagViewModelSeleccionado = this;
                GestionHashtagListadoViewModel.GestionHashtagViewModelSeleccionado.Seleccionar();
            }
        }

        public void Seleccionar()
        {
            ColorDeSeleccion = "Yellow";
        }

        public void DesSeleccionar()
        {
            ColorDeSeleccion = "White";
        }
    }
}
