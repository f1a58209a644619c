/*
 * Holds one company's hashtags and the reorder mode. ConsultarListado fetches them, numbers them
 * 1..n into Orden and OrdenNuevo, and asks the IViewModel to redraw. In reorder mode the row view
 * models set HashtagSeleccionado. The up and down commands swap its OrdenNuevo with a neighbour's
 * and re-sort the list. Applying posts the new order, copies OrdenNuevo into Orden on success and
 * leaves the mode. Cancelling re-sorts by Orden, which brings back the last saved order. The form
 * view model calls AddHashtag or ReloadHashtags after a save; both redraw and pop the form.
 */
using Acr.UserDialogs;

using Newtonsoft.Json;

using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;

using Fenroza.ViewModels.Lib;
using Fenroza.Views;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionHashtagListadoViewModel : ViewModelBase
    {
        /// <summary>
        /// The page-side callback. It supplies Navigation and is asked to ReloadVista after list
        /// changes, because adding or swapping items does not go through the Hashtags setter.
        /// </summary>
        private IViewModel IViewModel;
        private Empresa Empresa;

        public GestionHashtagListadoViewModel(IViewModel IViewModel, Empresa Empresa)
        {
            this.IViewModel = IViewModel;
            Navigation = IViewModel.GetNavigation();
            Hashtags = new List<Hashtag>();
            this.Empresa = Empresa;
            // Starts outside reorder mode, with the activate button shown and the arrows hidden.
            // These two flags are always switched together in opposite states.
            IsVisibleActivarCambiarOrden = true;
            IsVisibleControlesParaCambiarOrden = false;
        }

        private bool _IsVisibleActivarCambiarOrden;
        public bool IsVisibleActivarCambiarOrden
        {
            set
            {
                _IsVisibleActivarCambiarOrden = value;
                RaisePropertyChanged("IsVisibleActivarCambiarOrden");
            }
            get
            {
                return _IsVisibleActivarCambiarOrden;
            }
        }

        private bool _IsVisibleControlesParaCambiarOrden;
        public bool IsVisibleControlesParaCambiarOrden
        {
            set
            {
                _IsVisibleControlesParaCambiarOrden = value;
                RaisePropertyChanged("IsVisibleControlesParaCambiarOrden");
            }
            get
            {
                return _IsVisibleControlesParaCambiarOrden;
            }
        }

        private IList<Hashtag> _Hashtags;
        /// <summary>
        /// When the field is null, the getter returns a new empty list on each call. That list is
        /// not stored in the field.
        /// </summary>
        public IList<Hashtag> Hashtags
        {
            get
            {
                if (_Hashtags == null)
                {
                    return new List<Hashtag>();
                }
                return _Hashtags;
            }
            set
            {
                _Hashtags = value;
                RaisePropertyChanged("Hashtags");
            }
        }

        /// <summary>
        /// The row picked in reorder mode. The up and down commands find it in the list by Id, and
        /// the rows compare against it to choose their colour.
        /// </summary>
        private Hashtag _HashtagSeleccionado;
        public Hashtag HashtagSeleccionado
        {
            get
            {
                return _HashtagSeleccionado;
            }
            set
            {
                _HashtagSeleccionado = value;
                RaisePropertyChanged("HashtagSeleccionado");
            }
        }

        public bool _IsCambiarOrden;
        /// <summary>
        /// Reorder mode is the same thing as the arrow controls being visible. Adding and the row
        /// tap both check this.
        /// </summary>
        public bool IsCambiarOrden
        {
            get
            {
                return IsVisibleControlesParaCambiarOrden;
            }
        }

        public int EmpresaId
        {
            get
            {
                return Empresa.EmpresaId;
            }
        }

        /// <summary>
        /// Kept so that the previously highlighted row can be un-highlighted when another row is
        /// picked or the mode ends.
        /// </summary>
        public GestionHashtagViewModel GestionHashtagViewModelSeleccionado { get; set; }

        public string IconAwesomeSubir
        {
            get
            {
                return "\uF062";
            }
        }

        public string IconAwesomeBajar
        {
            get
            {
                return "\uF063";
            }
        }

        public ICommand CommandActivarCambiarOrden
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await ActivarCambiarOrdenAsync();
                });
            }
        }

        /// <summary>
        /// Only switches the visibility flags. No data changes until the order is applied.
        /// </summary>
        private async Task ActivarCambiarOrdenAsync()
        {
            IsVisibleActivarCambiarOrden = false;
            IsVisibleControlesParaCambiarOrden = true;
        }

        public ICommand CommandCancelarCambiarOrden
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await CancelarCambiarOrdenAsync();
                });
            }
        }

        /// <summary>
        /// Sorts by the saved Orden and resets every OrdenNuevo to match. It then leaves the mode,
        /// clears the selection and highlight, and redraws. After a successful apply, Orden already
        /// equals OrdenNuevo, so the order stays.
        /// </summary>
        private async Task CancelarCambiarOrdenAsync()
        {
            Hashtags = Hashtags.OrderBy(o => o.Orden).ToList();
            foreach (Hashtag Hashtag in Hashtags)
            {
                Hashtag.OrdenNuevo = Hashtag.Orden;
            }
            IsVisibleActivarCambiarOrden = true;
            IsVisibleControlesParaCambiarOrden = false;

            if (GestionHashtagViewModelSeleccionado != null)
            {
                GestionHashtagViewModelSeleccionado.DesSeleccionar();
            }
            HashtagSeleccionado = null;
            GestionHashtagViewModelSeleccionado = null;

            IViewModel.ReloadVista();
        }

        public ICommand CommandAgregarNuevo
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await AgregarNuevoAsync();
                });
            }
        }

        /// <summary>
        /// Opening the form is blocked while reorder mode is on.
        /// </summary>
        private async Task AgregarNuevoAsync()
        {
            if (IsCambiarOrden == false)
            {
                await Navigation.PushAsync(new GestionHashtagFormPage(this, null));
            }
        }

        public ICommand CommandSubirOrden
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await SubirOrdenAsync();
                });
            }
        }

        /// <summary>
        /// The loop tracks the index i of the selected hashtag and swaps OrdenNuevo values with the
        /// item above it. For example, OrdenNuevo 1,2,3 with the third item selected swaps 3 and 2,
        /// and sorting moves it to index 1. The first item cannot move up, so isOk stays false and
        /// nothing is redrawn.
        /// </summary>
        private async Task SubirOrdenAsync()
        {
            if (HashtagSeleccionado != null)
            {
                int i = 0;
                bool isOk = false;
                foreach (Hashtag Hashtag in Hashtags)
                {
                    if (HashtagSeleccionado.Id.Equals(Hashtag.Id))
                    {
                        if (i > 0)
                        {
                            Hashtag Hashtag_Bajar = Hashtags[i - 1];
                            int orden_seleccionado = HashtagSeleccionado.OrdenNuevo;
                            HashtagSeleccionado.OrdenNuevo = Hashtag_Bajar.OrdenNuevo;
                            Hashtag_Bajar.OrdenNuevo = orden_seleccionado;
                            isOk = true;
                        }
                        break;
                    }
                    i++;
                }

                if (isOk)
                {
                    Hashtags = Hashtags.OrderBy(o => o.OrdenNuevo).ToList();
                    IViewModel.ReloadVista();
                }
            }
        }

        public ICommand CommandBajarOrden
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await BajarOrdenAsync();
                });
            }
        }

        /// <summary>
        /// Mirrors moving up, but swaps with the item below. The last item (i = Count − 1) cannot
        /// move down.
        /// </summary>
        private async Task BajarOrdenAsync()
        {
            if (HashtagSeleccionado != null)
            {
                int i = 0;
                bool isOk = false;
                foreach (Hashtag Hashtag in Hashtags)
                {
                    if (HashtagSeleccionado.Id.Equals(Hashtag.Id))
                    {
                        if (i < Hashtags.Count - 1)
                        {
                            Hashtag Hashtag_Subir = Hashtags[i + 1];
                            int orden_seleccionado = HashtagSeleccionado.OrdenNuevo;
                            HashtagSeleccionado.OrdenNuevo = Hashtag_Subir.OrdenNuevo;
                            Hashtag_Subir.OrdenNuevo = orden_seleccionado;
                            isOk = true;
                        }
                        break;
                    }
                    i++;
                }

                if (isOk)
                {
                    Hashtags = Hashtags.OrderBy(o => o.OrdenNuevo).ToList();
                    IViewModel.ReloadVista();
                }
            }
        }

        public ICommand CommandAplicarCambioDeOrden
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await AplicarCambioDeOrdenAsync();
                });
            }
        }

        /// <summary>
        /// Sends every hashtag's Id with its OrdenNuevo. Only a successful result copies OrdenNuevo
        /// into Orden. A result that is not successful shows its message and stays in reorder mode.
        /// A status other than 200 shows no alert.
        /// </summary>
        private async Task AplicarCambioDeOrdenAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            try
            {
                WebService CategoriaCategoriaWebService = new WebService("console/cambiarOrdenDeHashtagsDePortada.php");
                CategoriaCategoriaWebService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                CategoriaCategoriaWebService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());

                List<HashtagNuevoOrden> HashtagsNuevosOrdenes = new List<HashtagNuevoOrden>();
                foreach (Hashtag Hashtag in Hashtags)
                {
                    HashtagsNuevosOrdenes.Add(new HashtagNuevoOrden()
                    {
                        Id = Hashtag.Id,
                        Orden = Hashtag.OrdenNuevo
                    });
                }



                CategoriaCategoriaWebService.AddParametroJson("Hashtags", HashtagsNuevosOrdenes);
                await CategoriaCategoriaWebService.SendPostJsonAsync();
                UserDialogs.Instance.HideLoading();

                if (CategoriaCategoriaWebService.StatusCodeIs200())
                {
                    ResultadoWebService resultado = JsonConvert.DeserializeObject<ResultadoWebService>(CategoriaCategoriaWebService.GetHttpRespuesta().Content);
                    if (resultado.IsOperacionExitosa == true)
                    {
                        foreach (Hashtag Hashtag in Hashtags)
                        {
                            Hashtag.Orden = Hashtag.OrdenNuevo;
                        }

                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Exito", resultado.Mensaje, "Aceptar");
                        // Leaves reorder mode. Orden now matches OrdenNuevo, so its sort keeps the
                        // applied order.
                        await CancelarCambiarOrdenAsync();
                    }
                    else
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Being async void, callers cannot await it. The request sets IsMostrarTodos to "1". Any
        /// exception is ignored, which leaves the list as it was, and the spinner is still hidden
        /// afterwards.
        /// </summary>
        internal async void ConsultarListado()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            try
            {
                WebService categoriasWebService = new WebService("coleccion/hashtag.php");
                categoriasWebService.AddParametroJson("EmpresaId", Empresa.EmpresaId.ToString());
                categoriasWebService.AddParametroJson("IsMostrarTodos", "1");
                await categoriasWebService.SendPostJsonAsync();
                if (categoriasWebService.StatusCodeIs200())
                {
                    ResultadoColeccionHashtag resultadoColeccionHashtag = JsonConvert.DeserializeObject<ResultadoColeccionHashtag>(categoriasWebService.GetHttpRespuesta().Content);
                    Hashtags = resultadoColeccionHashtag.Hashtags;
                    // Overwrites the order numbers with positions 1..n in the order the service
                    // returned.
                    EnumerarOrden();
                    IViewModel.ReloadVista();
                }
            }
            catch (Exception ex)
            {
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Appends the hashtag, so renumbering gives it position Count. It then redraws and pops
        /// the form.
        /// </summary>
        internal void AddHashtag(Hashtag Hashtag)
        {
            Hashtags.Add(Hashtag);
            EnumerarOrden();
            ReloadHashtags();
        }

        internal async void ReloadHashtags()
        {
            IViewModel.ReloadVista();
            // Pops whichever page is on top, which is expected to be the form that called this.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Writes the same running number into both fields. For example, three hashtags get 1, 2
        /// and 3 in Orden and OrdenNuevo.
        /// </summary>
        private void EnumerarOrden()
        {
            int orden = 1;
            foreach (Hashtag Hashtag in Hashtags)
            {
                Hashtag.Orden = orden;
                Hashtag.OrdenNuevo = orden;
                orden++;
            }
        }

    }
}
