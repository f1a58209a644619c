/*
 * View models for a Xamarin.Forms app that lists, searches, picks and edits "Ficha" records, and
 * that drives sub-line and hashtag filter bars. FichasViewModel loads the lines for one Empresa
 * when it is built and loads sub-lines whenever a line is picked. It posts the chosen line,
 * sub-line and search text to a web service and puts the result in Fichas. FichaViewModel wraps
 * one Ficha for a list row and sends taps back to its FichasViewModel, which either picks the
 * ficha (selection mode) or opens FichaFormPage. FiltrosPorSubLineasViewModel owns the selection
 * state of FiltroPorSubLineaViewModel chips, and FiltrosDeProductosPorHashtagViewModel fills an
 * ObservableCollection of FiltroHashtagViewModel from a hashtag service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{

    /// <summary>
    /// Works in two modes set at construction. In management mode, rows open an editor. In
    /// selection mode, picking a ficha stores it in FichaSeleccionada and pops the page, so the
    /// page that pushed it can read the choice afterwards.
    /// </summary>
    public class FichasViewModel : ViewModelBase
    {
        /// <summary>
        /// View callbacks: this supplies Navigation and is asked to ReloadVista after each
        /// successful search.
        /// </summary>
        IViewModel IViewModel;

        Empresa Empresa;

        #region Propiedades
        public string Titulo
        {
            get
            {
                if (IsModoSeleccion == false)
                {
                    return "Gestión de Fichas";
                }
                return "Seleccionar Ficha";
            }
        }
        public string NombreDeLaEmpresa
        {
            get { return Empresa.Nombre; }
        }
        public bool IsPermisoGestionDeFichas
        {
            get
            {
                return UserSesion.userSesion.IsPermisoGestionDeFichas();
            }
        }
        bool _IsModoSeleccion;
        public bool IsModoSeleccion
        {
            get
            {
                return this._IsModoSeleccion;
            }
            set
            {
                this._IsModoSeleccion = value;
                this.RaisePropertyChanged("IsModoSeleccion");
            }
        }
        public Ficha FichaSeleccionada { get; set; }
        /// <summary>
        /// FichaSeleccionada is set before the pop, so it already holds the choice when the
        /// previous page reappears. Because the method is async void, callers cannot await the pop
        /// or see its exceptions.
        /// </summary>
        internal async void SeleccionarFicha(Ficha ficha)
        {
            FichaSeleccionada = ficha;
            await Navigation.PopAsync();

        }
        List<Linea> _Lineas;
        public List<Linea> Lineas
        {
            get
            {
                return _Lineas;
            }
            set
            {
                _Lineas = value;
                this.RaisePropertyChanged("Lineas");
            }
        }
        Linea _LineaSeleccionada;
        public Linea LineaSeleccionada
        {
            get
            {
                return this._LineaSeleccionada;
            }
            // After notifying, the setter reloads SubLineas synchronously from
            // ColeccionWebService. A line with Id 0 clears both SubLineas and
            // SubLineaSeleccionada, so SubLineaId falls back to 0. Setting null leaves the current
            // sub-line list untouched.
            set
            {
                this._LineaSeleccionada = value;
                this.RaisePropertyChanged("LineaSeleccionada");
                // Both checks test the same value here, because the field was assigned from value
                // just above.
                if (value != null && _LineaSeleccionada != null)
                {
                    if (_LineaSeleccionada.Id == 0)
                    {
                        SubLineas = null;
                        SubLineaSeleccionada = null;
                        return;
                    }
                    // A non-zero line replaces SubLineas but does not reset SubLineaSeleccionada.
                    SubLineas = new ColeccionWebService().GetListSubLineas(Empresa.EmpresaId, _LineaSeleccionada.Id);
                }
            }
        }
        List<SubLinea> _SubLineas;
        public List<SubLinea> SubLineas
        {
            get
            {
                return _SubLineas;
            }
            set
            {
                _SubLineas = value;
                this.RaisePropertyChanged("SubLineas");
            }
        }
        SubLinea _SubLineaSeleccionada;
        public SubLinea SubLineaSeleccionada
        {
            get
            {
                return this._SubLineaSeleccionada;
            }
            set
            {
                this._SubLineaSeleccionada = value;
                this.RaisePropertyChanged("SubLineaSeleccionada");
            }
        }
        string _FiltroBuscador;
        public string FiltroBuscador
        {
            get
            {
                return this._FiltroBuscador;
            }
            set
            {
                this._FiltroBuscador = value;
                this.RaisePropertyChanged("FiltroBuscador");
            }
        }
        /// <summary>
        /// Holds null until the first successful search.
        /// </summary>
        public List<Ficha> _Fichas;
        #endregion
        #region Constructor
        /// <summary>
        /// IViewModel must be non-null, because Navigation is read from it at once. IsModoSeleccion
        /// is assigned through the property, so its change notification fires. Lineas is fetched
        /// synchronously, so construction waits on that call.
        /// </summary>
        public FichasViewModel(IViewModel IViewModel, Empresa Empresa, bool IsModoSeleccion = false)
        {
            this.IViewModel = IViewModel;
            this.Navigation = IViewModel.GetNavigation();

            this.Empresa = Empresa;

            this.IsModoSeleccion = IsModoSeleccion;
            this.Lineas = new ColeccionWebService().GetListLineas(Empresa.EmpresaId);
            FichaSeleccionada = null;
        }
        #endregion
        #region Propiedades Heredadas
        /// <summary>
        /// When no search has filled _Fichas, each read returns a new empty list that is not
        /// stored. Anything added to that list through Add is not kept.
        /// </summary>
        public List<Ficha> Fichas
        {
            get
            {
                if (_Fichas != null)
                {
                    return _Fichas;
                }
                return new List<Ficha>();
            }
            set
            {
                _Fichas = value;
                this.RaisePropertyChanged("Fichas");
            }
        }
        /// <summary>
        /// Returns 0 when no line is chosen, and that 0 is what BuscarFichasAsync posts as LineaId.
        /// </summary>
        public int LineaId
        {
            get
            {
                if (LineaSeleccionada == null)
                {
                    return 0;
                }
                return LineaSeleccionada.Id;
            }
        }
        /// <summary>
        /// Same fallback as LineaId: 0 is posted when no sub-line is chosen or after a line with Id
        /// 0 cleared the selection.
        /// </summary>
        public int SubLineaId
        {
            get
            {
                if (SubLineaSeleccionada == null)
                {
                    return 0;
                }
                return SubLineaSeleccionada.Id;
            }
        }
        public int EmpresaId
        {
            get
            {
                return Empresa.EmpresaId;
            }
        }
        public int PaisId
        {
            get
            {
                return Empresa.PaisId;
            }
        }
        #endregion
        #region Comandos
        /// <summary>
        /// Each read of the property builds a new DelegateCommand around the same method.
        /// </summary>
        public System.Windows.Input.ICommand CommandAgregarNuevaFicha
        {
            get
            {
                return new DelegateCommand(async () => await AgregarNuevaFichaAsync());
            }
        }
        async Task AgregarNuevaFichaAsync()
        {
            // A null ficha makes the form create a new one. AddFicha is the path back into this
            // list.
            await this.Navigation.PushAsync(new FichaFormPage(this, null));
        }
        public System.Windows.Input.ICommand CommandBuscarFichas
        {
            get
            {
                return new DelegateCommand(async () => await BuscarFichasAsync());
            }
        }
        /// <summary>
        /// Shows a loading dialog and posts a JSON body with the session token, EmpresaId, LineaId,
        /// SubLineaId and FiltroBuscador (which may be null) to console/buscarFichas.php. A 200
        /// response replaces Fichas and reloads the view. Any other status shows an alert and keeps
        /// the old list.
        /// </summary>
        async Task BuscarFichasAsync()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            try
            {
                Fenroza.Lib.WebServices.Base.WebService webService = new Fenroza.Lib.WebServices.Base.WebService("console/buscarFichas.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", Empresa.EmpresaId);
                webService.AddParametroJson("LineaId", LineaId);
                webService.AddParametroJson("SubLineaId", SubLineaId);
                webService.AddParametroJson("FiltroBuscador", FiltroBuscador);

                await webService.SendPostJsonAsync();

                // Hidden before the status check, so the alert is never shown under the loading
                // overlay. An exception thrown after this point still reaches the catch, which
                // hides the dialog again.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                if (webService.StatusCodeIs200())
                {
                    // If the body is the JSON literal null, Fichas becomes null and the getter
                    // then returns an empty list.
                    this.Fichas = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Ficha>>(webService.GetHttpRespuesta().Content);
                    IViewModel.ReloadVista();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception e)
            {

                // The catch covers network, serialization and view-reload failures alike and shows
                // the same message as the non-200 branch.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }
        }
        #endregion
        /// <summary>
        /// The added ficha appears in the list only until the search started by ReloadFichas
        /// replaces the list with the server's result. In selection mode, SeleccionarFicha is also
        /// started. Neither async void call is awaited, so its pop begins while ReloadFichas' pop
        /// and search are still pending.
        /// </summary>
        internal void AddFicha(Ficha Ficha)
        {
            this.Fichas.Add(Ficha);
            this.ReloadFichas();
            if (IsModoSeleccion == true)
            {
                this.SeleccionarFicha(Ficha);
            }
        }
        /// <summary>
        /// Pops the form page first, then reruns the search with whatever line, sub-line and filter
        /// are currently set.
        /// </summary>
        internal async void ReloadFichas()
        {
            await Navigation.PopAsync();
            await BuscarFichasAsync();
        }
    }
    /// <summary>
    /// Read-only wrapper of one Ficha for a list row. Its commands route to the FichasViewModel
    /// passed in, which must be non-null.
    /// </summary>
    public class FichaViewModel : ViewModelBase
    {
        FichasViewModel FichasViewModel;
        Ficha Ficha;
        #region Constructor
        public FichaViewModel(Xamarin.Forms.INavigation navigation, FichasViewModel FichasViewModel, Ficha Ficha)
        {
            this.Navigation = navigation;
            this.FichasViewModel = FichasViewModel;
            this.Ficha = Ficha;
        }
        #endregion
        #region Propiedades
        /// <summary>
        /// True only when the list is in selection mode and the session user may manage fichas. In
        /// management mode, editing goes through CommandEditarFicha instead.
        /// </summary>
        public bool IsEditarFichaEnModoSeleccion
        {
            get
            {
                if (this.FichasViewModel.IsModoSeleccion)
                {
                    if(UserSesion.userSesion.IsPermisoGestionDeFichas())
                        return true;
                }
                return false;
            }
        }
        public string SourceFoto
        {
            get
            {
                return Ficha.SourceFoto;
            }
        }
        public string CodigoAndNombre
        {
            get
            {
                // For example, Codigo "A01" and Nombre "Mesa" give "A01 - Mesa".
                return Ficha.Codigo + " - " + Ficha.Nombre;
            }
        }
        public string LineaNombre
        {
            get
            {
                return Ficha.LineaNombre;
            }
        }
        public string SubLineaNombre
        {
            get
            {
                return Ficha.SubLineaNombre;
            }
        }

        public string TextIsActivo
        {
            get
            {
                // Yields "Activa: Si" or "Activa: No".
                return "Activa: " + (Ficha.IsActivo ? "Si": "No");
            }
        }
        #endregion
        #region Comandos
        public System.Windows.Input.ICommand CommandEditarFicha
        {
            get
            {
                return new DelegateCommand(async () => await this.EditarFichaAsync());
            }
        }
        /// <summary>
        /// In selection mode a tap picks the ficha, and the parent pops the page; that call is
        /// async void and is not awaited. Otherwise it pushes the edit form for this ficha.
        /// </summary>
        public async Task EditarFichaAsync()
        {
            if (this.FichasViewModel.IsModoSeleccion)
            {
                this.FichasViewModel.SeleccionarFicha(this.Ficha);
            }
            else
            {
                await this.Navigation.PushAsync(new FichaFormPage(this.FichasViewModel, this.Ficha));
            }
        }
        public System.Windows.Input.ICommand CommandLabelEditarFicha
        {
            get
            {
                return new DelegateCommand(async () => await LabelEditarFichaAsync());
            }
        }
        /// <summary>
        /// Does nothing outside selection mode or without permission. It gives selection-mode users
        /// a separate way to edit a row, since a plain tap there selects it.
        /// </summary>
        public async Task LabelEditarFichaAsync()
        {
            if (this.FichasViewModel.IsModoSeleccion && UserSesion.userSesion.IsPermisoGestionDeFichas())
            {
                await this.Navigation.PushAsync(new FichaFormPage(this.FichasViewModel, this.Ficha));
            }
        }
        #endregion
    }
    /// <summary>
    /// One hashtag chip. It implements IEfectOpacity through ValueOpacity, which EfectoOpacity
    /// receives via the reference to this.
    /// </summary>
    public class FiltroHashtagViewModel : ViewModelBase,Fenroza.Lib.Interfaces.IEfectOpacity
    {
        Hashtag Hashtag;
        #region Constructor
        /// <summary>
        /// The new Hashtag shows as "..." while its Id is 0, and VerProductosAsync ignores it.
        /// </summary>
        public FiltroHashtagViewModel()
        {
            this.Hashtag = new Hashtag();
            ValueOpacity = 1;
        }
        /// <summary>
        /// async void, so the effect runs without the caller waiting for it.
        /// </summary>
        public async void AplicarEfectOpacity()
        {
            Fenroza.Lib.Clases.EfectoOpacity efectoOpacity = new Fenroza.Lib.Clases.EfectoOpacity(this);
            await efectoOpacity.AplicarEfect();
        }
        public FiltroHashtagViewModel(Hashtag Hashtag)
        {
            ValueOpacity = 1;
            this.Hashtag = Hashtag;
        }
        #endregion
        #region Propiedades
        /// <summary>
        /// Both constructors start this at 1.
        /// </summary>
        decimal _ValueOpacity;
        public decimal ValueOpacity
        {
            get { return this._ValueOpacity; }
            set
            {
                this._ValueOpacity = value;
                this.RaisePropertyChanged("ValueOpacity");
            }
        }
        public string ImageSource
        {
            get { return this.Hashtag.ImageSource; }
        }
        /// <summary>
        /// A hashtag named "verano" with a non-zero Id shows as "#verano". A null or Id-0 hashtag
        /// shows "...".
        /// </summary>
        public string NombreConHashtag
        {
            get
            {
                if (this.Hashtag != null && this.Hashtag.Id != 0)
                {
                    return "#" + this.Hashtag.Nombre;
                }
                return "...";
            }
        }
        #endregion
        #region Comandos
        public System.Windows.Input.ICommand CommandVerProductos
        {
            get
            {
                return new DelegateCommand(async () => await VerProductosAsync());
            }
        }
        /// <summary>
        /// Navigates on the application's main page, because this class never sets its own
        /// Navigation. Only hashtags with a positive Id open the product list.
        /// </summary>
        public async Task VerProductosAsync()
        {
            if (this.Hashtag != null && this.Hashtag.Id > 0)
            {
                var ProductosFiltradosPorHashtag = new ProductosFiltradosPorHashtag(Hashtag);
                await App.Current.MainPage.Navigation.PushAsync(ProductosFiltradosPorHashtag);
            }
        }
        #endregion
        public Hashtag getHashtag()
        {
            return Hashtag;
        }
    }
    /// <summary>
    /// One sub-line chip in a filter bar. A tap is handed to the parent
    /// FiltrosPorSubLineasViewModel, which moves the selection mark.
    /// </summary>
    public class FiltroPorSubLineaViewModel : ViewModelBase
    {
        FiltrosPorSubLineasViewModel FiltrosPorSubLineasViewModel;
        SubLinea SubLinea;
        #region Constructor
        public FiltroPorSubLineaViewModel(FiltrosPorSubLineasViewModel FiltrosPorSubLineasViewModel, SubLinea SubLinea)
        {
            this.FiltrosPorSubLineasViewModel = FiltrosPorSubLineasViewModel;
            this.SubLinea = SubLinea;
        }
        #endregion
        #region Propiedades
        public string ColorFondoBarraDeTitulo
        {
            get {
                // Colours come from the static WebService.Empresa. When it is null, the fallbacks
                // are "White" for the background and "Black" for the text.
                if (Fenroza.Lib.WebServices.Base.WebService.Empresa != null)
                {
                    return Fenroza.Lib.WebServices.Base.WebService.Empresa.ColorFondoBarraDeTitulo;
                }
                return "White";
            }
        }
        /// <summary>
        /// Picks the selected or unselected text colour from IsSeleccionado. Because it is
        /// computed, Seleccionar and DesSeleccionar raise its change by hand.
        /// </summary>
        public string ColorTextoBarraDeTitulo
        {
            get
            {
                if (Fenroza.Lib.WebServices.Base.WebService.Empresa != null)
                {
                    if (this.IsSeleccionado == true)
                    {
                        return Fenroza.Lib.WebServices.Base.WebService.Empresa.ColorTextoBarraDeTitulo;
                    }
                    return Fenroza.Lib.WebServices.Base.WebService.Empresa.ColorTextoSinSeleccionarBarraDeTitulo;
                }
                return "Black";
            }
        }
        public int WidthFiltro
        {
            get
            {
                // Ten units per character: "Todas" gives 50.
                return 10 * this.SubLinea.Nombre.Length;
            }
        }
        public string NombreSubLinea
        {
            get
            {
                return this.SubLinea.Nombre;
            }
        }
        public int SubLineaId
        {
            get
            {
                return this.SubLinea.Id;
            }
        }
        bool _IsSeleccionado;
        public bool IsSeleccionado
        {
            get { return this._IsSeleccionado; }
            set
            {
                this._IsSeleccionado = value;
                this.RaisePropertyChanged("IsSeleccionado");
            }
        }
        #endregion
        #region Comandos
        public System.Windows.Input.ICommand CommandFiltrarPorSubLinea
        {
            get
            {
                return new DelegateCommand(async () => await FiltrarPorSubLineaAsync());
            }
        }
        /// <summary>
        /// Contains no await, so the parent call completes synchronously.
        /// </summary>
        async Task FiltrarPorSubLineaAsync()
        {
            FiltrosPorSubLineasViewModel.FiltrarPorSubLinea(this);
        }
        #endregion
        internal void DesSeleccionar()
        {
            this.IsSeleccionado = false;
            this.RaisePropertyChanged("ColorTextoBarraDeTitulo");
        }
        internal void Seleccionar()
        {
            this.IsSeleccionado = true;
            this.RaisePropertyChanged("ColorTextoBarraDeTitulo");
        }
    }
    /// <summary>
    /// Holds the hashtag chips shown on the cover. IsEnabled is false while ActualizarFiltros is
    /// running.
    /// </summary>
    public class FiltrosDeProductosPorHashtagViewModel : ViewModelBase
    {
        IViewModel IViewModel;
        #region Constructor
        public FiltrosDeProductosPorHashtagViewModel(IViewModel IViewModel)
        {
            this.IViewModel = IViewModel;
            this.Navigation = IViewModel.GetNavigation();

            this.HashtagsDePortada = new System.Collections.ObjectModel.ObservableCollection<FiltroHashtagViewModel>();
        }
        #endregion
        #region Propiedades
        System.Collections.ObjectModel.ObservableCollection<FiltroHashtagViewModel> _HashtagsDePortada;
        public System.Collections.ObjectModel.ObservableCollection<FiltroHashtagViewModel> HashtagsDePortada
        {
            get { return this._HashtagsDePortada; }
            // IsVisible is derived from this collection, so replacing it notifies both properties.
            set
            {
                this._HashtagsDePortada = value;
                this.RaisePropertyChanged("HashtagsDePortada");
                this.RaisePropertyChanged("IsVisible");
            }
        }
        FiltroHashtagViewModel _FiltroSeleccionado;
        public FiltroHashtagViewModel FiltroSeleccionado
        {
            get { return this._FiltroSeleccionado; }
            set
            {
                this._FiltroSeleccionado = value;
                this.RaisePropertyChanged("FiltroSeleccionado");
            }
        }

        /// <summary>
        /// Unwraps the chips into their Hashtag models in collection order.
        /// </summary>
        public List<Hashtag> GetHashtags()
        {
            List<Hashtag> Hashtags = new List<Hashtag>();
            foreach(FiltroHashtagViewModel _Hashtag in  this.HashtagsDePortada)
            {
                Hashtags.Add(_Hashtag.getHashtag());
            }
            return Hashtags;
        }
        bool _IsEnabled;
        public bool IsEnabled
        {
            get { return this._IsEnabled; }
            set
            {
                this._IsEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }
        public bool IsVisible
        {
            get
            {
                // Visible only when the collection exists and holds at least one chip.
                if(this.HashtagsDePortada != null && this.HashtagsDePortada.Count != 0)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Posts EmpresaId as a string to coleccion/hashtag.php. On a 200 response, it refills the
        /// chips with one FiltroHashtagViewModel per returned hashtag. A non-200 response leaves
        /// the current chips as they are. An exception replaces them with an empty collection.
        /// </summary>
        internal async Task ActualizarFiltros()
        {
            IsEnabled = false;
            try
            {

                WebService webService = new WebService("coleccion/hashtag.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {
                    ResultadoColeccionHashtag resultadoColeccionHashtag = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoColeccionHashtag>(webService.GetHttpRespuesta().Content);

                    // The existing collection is cleared in place rather than replaced, so views
                    // bound to that instance see the Clear and Add events.
                    if(HashtagsDePortada == null)
                    {
                        this.HashtagsDePortada = new System.Collections.ObjectModel.ObservableCollection<FiltroHashtagViewModel>();
                    }
                    else
                    {
                        this.HashtagsDePortada.Clear();
                    }
                    foreach (Hashtag Hashtag in resultadoColeccionHashtag.Hashtags)
                    {
                        this.HashtagsDePortada.Add(new FiltroHashtagViewModel(Hashtag));
                    }
                }
            }
            catch (Exception e)
            {
                HashtagsDePortada = new System.Collections.ObjectModel.ObservableCollection<FiltroHashtagViewModel>();
                
            }
            IsEnabled = true;
            // Raised by hand because in-place Clear and Add do not go through the setter, so
            // IsVisible would otherwise not be re-evaluated.
            RaisePropertyChanged("HashtagsDePortada");
            RaisePropertyChanged("IsVisible");
        }
        #endregion
    }
    /// <summary>
    /// Coordinates the sub-line chips of one line. It loads the sub-lines, marks one chip at a time
    /// as selected and reports each choice to IFiltrosPorSubLineas.
    /// </summary>
    public class FiltrosPorSubLineasViewModel : ViewModelBase
    {
        IViewModel IViewModel;
        Fenroza.Lib.Interfaces.IFiltrosPorSubLineas IFiltrosPorSubLineas;

        #region Constructor
        public FiltrosPorSubLineasViewModel(IViewModel IViewModel,Fenroza.Lib.Interfaces.IFiltrosPorSubLineas IFiltrosPorSubLineas, int LineaId)
        {
            this.IViewModel = IViewModel;
            this.Navigation = IViewModel.GetNavigation();
            this.IFiltrosPorSubLineas = IFiltrosPorSubLineas;
            this.LineaId = LineaId;
            this.FiltroPorSubLineaViewModelSeleccionado = null;
        }
        #endregion
        #region Propiedades
        int LineaId;

        /// <summary>
        /// Holds null until the first chip is tapped.
        /// </summary>
        public FiltroPorSubLineaViewModel FiltroPorSubLineaViewModelSeleccionado { get; set; }
        List<SubLinea> _SubLineas;
        public List<SubLinea> SubLineas
        {
            // Never returns null, so IsVisible can read Count safely.
            get
            {
                if(this._SubLineas == null)
                {
                    return new List<SubLinea>();
                }
                return this._SubLineas;
            }
            set
            {
                this._SubLineas = value;
                this.RaisePropertyChanged("SubLineas");
            }
        }
        /// <summary>
        /// Needs at least 3 entries. Since ConsultarSubLineas adds "Todas" only when there are 2 or
        /// more real sub-lines, the bar shows for 2 sub-lines (3 entries) and hides for 1 (empty
        /// list).
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if(this.SubLineas.Count <= 2)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The web call is synchronous inside an async void method. A null result, or one with 0 or
        /// 1 sub-lines, leaves an empty list. Any exception is swallowed, leaving the previous list
        /// and view unchanged.
        /// </summary>
        public async void ConsultarSubLineas()
        {
            try
            {
                List<SubLinea> SubLineas = new List<SubLinea>();

                List<SubLinea> _SubLineas = new ColeccionWebService().GetListSubLineas(WebService.EmpresaId, this.LineaId);

                if(_SubLineas != null && _SubLineas.Count > 1)
                {
                    // The "Todas" entry uses Id 0 and comes first, ahead of the server's
                    // sub-lines.
                    SubLineas.Add(new SubLinea() { Id = 0, LineaId = 0, Nombre = "Todas" });
                    SubLineas.AddRange(_SubLineas);
                }
                this.SubLineas = SubLineas;

                RaisePropertyChanged("IsVisible");
                IViewModel.ReloadVista();
            }
            catch
            {

            }
        }
        #endregion
        #region Metodos
        /// <summary>
        /// Unmarks the previous chip before marking the new one, so at most one chip shows the
        /// selected colour. Tapping the same chip again unmarks it and then marks it again, and
        /// still notifies IFiltrosPorSubLineas.
        /// </summary>
        internal void FiltrarPorSubLinea(FiltroPorSubLineaViewModel FiltroPorSubLineaViewModel)
        {
            if(this.FiltroPorSubLineaViewModelSeleccionado != null)
            {
                this.FiltroPorSubLineaViewModelSeleccionado.DesSeleccionar();
            }
            this.FiltroPorSubLineaViewModelSeleccionado = FiltroPorSubLineaViewModel;
            this.FiltroPorSubLineaViewModelSeleccionado.Seleccionar();
            IFiltrosPorSubLineas.FiltrarPorSubLinea(FiltroPorSubLineaViewModel);
        }
        #endregion
    }
    /// <summary>
    /// Wraps one FotoDePortada. The Source setter writes through to the model, while Url is
    /// read-only.
    /// </summary>
    public class FotoDePortadaViewModel : ViewModelBase
    {
        Fenroza.Lib.Model.FotoDePortada fotoDePortada;
        #region Constructor
        public FotoDePortadaViewModel()
        {
            // The parameterless constructor starts from an empty model, so Source can be assigned
            // later.
            fotoDePortada = new FotoDePortada();
        }
        public FotoDePortadaViewModel(FotoDePortada fotoDePortada)
        {
            this.fotoDePortada = fotoDePortada;
        }
        #endregion
        #region Propiedades
        public string Source
        {
            get { return fotoDePortada.Source; }
            set
            {
                this.fotoDePortada.Source = value;
                this.RaisePropertyChanged("Source");
            }
        }
        public string Url
        {
            get { return this.fotoDePortada.Url; }
        }
        #endregion
    }
    public class FotosDePortadasViewModel : ViewModelBase
    {
        public FotosDePortadasViewModel()
        {
        }
    }
}
