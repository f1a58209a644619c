/*
 * Drives a form that creates or edits one cover photo. It copies values from a
 * GestionFotoDePortadaViewModel, or from a fresh placeholder, into its own editable properties,
 * lets the user pick an image, and posts the result to the server. On an HTTP 200,
 * GuardarFotoDePortadaAsync writes the same values back into the shared FotoDePortada of the item
 * view model and asks that view model to re-raise its bindings. It then pops the page and, for a
 * new item, asks the IFormFotoDePortada host to reload the list. The schedule dates feed
 * StatusColorSemaforo, which colours the form and decides the item's started, expired or waiting
 * flags after a save.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionFotoDePortadaFormularioViewModel : ViewModelBase
    {
        /// <summary>
        /// Host page callbacks: navigation, the selected group and API key ids and names, and the
        /// list reload used after creating an item.
        /// </summary>
        IFormFotoDePortada FormFotoDePortada;
        /// <summary>
        /// Item view model being edited. After a successful save its FotoDePortada object is
        /// updated in place, so the list row shows the change without a reload.
        /// </summary>
        GestionFotoDePortadaViewModel gestionFotoDePortadaViewModel;

        public DateTime _DateFechaDeCulminacion;
        public DateTime _DateFechaDeInicio;
        private bool _IsFechaProgramada;
        private bool _IsSiempreMostrarPrimero;
        private string  _SubTituloCondicionado;
        private string _TituloCondicionado;
        private string  _AppBuildString;
        private string _UrlAndContViewsUrl;
        private string _IsSiempreMostrarPrimeroTexto;
        private string _EmpresaGrupoNombre;
        private string _SourceFoto;

        /// <summary>
        /// Last image chosen in CargarFotoDePortadaAsync. Its stream is read only at save time and
        /// only when IsActualizarImagen is true, so an image the user did not change is not
        /// uploaded again.
        /// </summary>
        MediaFile mediaFileImagen;
        
        bool IsEliminar { get; set; }
        /// <summary>
        /// Decides whether a successful save asks the host to reload the list. It is true only in
        /// the constructor that receives no item view model.
        /// </summary>
        bool IsNew { get; set; }

        /// <summary>
        /// New-item constructor: wraps a placeholder FotoDePortada with Id 0 in its own item view
        /// model, so the save path handles new and edited photos the same way and sends Id "0" for
        /// a new one. Both dates start at now, which gives Green until the user changes them.
        /// </summary>
        public GestionFotoDePortadaFormularioViewModel(IFormFotoDePortada formFotoDePortada)
        {
            FotoDePortada fotoDePortada = new FotoDePortada();
            fotoDePortada.Id = 0;
            this.IsNew = true;
            this.gestionFotoDePortadaViewModel = new GestionFotoDePortadaViewModel(formFotoDePortada.getINavigation(),fotoDePortada);
            FormFotoDePortada = formFotoDePortada;
            this.Navigation = formFotoDePortada.getINavigation();
            this.IsActualizarImagen = false;
            this.DateFechaDeInicio = DateTime.Now;
            this.DateFechaDeCulminacion = DateTime.Now;
            this.IsEliminar = false;
        }
       
        /// <summary>
        /// Edit constructor: copies the item's values into the form's own properties, so edits stay
        /// local until a save succeeds. It takes the raw Url, not the item's "url (count)" display
        /// text.
        /// </summary>
        public GestionFotoDePortadaFormularioViewModel(IFormFotoDePortada formFotoDePortada, GestionFotoDePortadaViewModel gestionFotoDePortadaViewModel)
        {
            this.IsNew = false;
            this.gestionFotoDePortadaViewModel = gestionFotoDePortadaViewModel;
            FormFotoDePortada = formFotoDePortada;
            this.Navigation = formFotoDePortada.getINavigation();
            this.IsActualizarImagen = false;
            this.SourceFoto = gestionFotoDePortadaViewModel.SourceFoto;
            this.EmpresaGrupoNombre = gestionFotoDePortadaViewModel.EmpresaGrupoNombre;
            this.IsSiempreMostrarPrimero = gestionFotoDePortadaViewModel.IsSiempreMostrarPrimero;
            this.UrlAndContViewsUrl = gestionFotoDePortadaViewModel.Url;
            this.AppBuildString = gestionFotoDePortadaViewModel.AppBuildString;
            this.TituloCondicionado = gestionFotoDePortadaViewModel.Titulo;
            this.SubTituloCondicionado = gestionFotoDePortadaViewModel.SubTitulo;
            this.IsFechaProgramada = gestionFotoDePortadaViewModel.IsFechaProgramada;
            // The item's date getters parse stored strings, so they are read only when scheduling
            // is on; otherwise both pickers default to now.
            if(gestionFotoDePortadaViewModel.IsFechaProgramada)
            {
                this.DateFechaDeInicio = gestionFotoDePortadaViewModel.DateFechaDeInicio;
                this.DateFechaDeCulminacion = gestionFotoDePortadaViewModel.DateFechaDeCulminacion;
            }
            else
            {
                this.DateFechaDeInicio = DateTime.Now;
                this.DateFechaDeCulminacion = DateTime.Now;
            }
            this.IsEliminar = false;
        }

        /// <summary>
        /// For position "3" this gives "Editar foto 3"; the second text is used only when no item
        /// view model is set.
        /// </summary>
        public string Titulo
        {
            get {

                if (gestionFotoDePortadaViewModel != null)
                {

                    return "Editar foto " + gestionFotoDePortadaViewModel.NumeroDePosicion;
                }
                return "Nueva foto de portada";
            }
        }

        public bool IsVisibleFotoDePortada
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// Compares calendar days first, so a date that falls on today never counts as past or
        /// future, whatever its time of day. Example: end date the 10th and now the 11th gives Red;
        /// end date today never gives Red; start date the 12th and now the 11th gives Orange. Red
        /// is tested before Orange, and an unscheduled photo is always Green.
        /// </summary>
        public string StatusColorSemaforo
        {
            get {
                if (this.IsFechaProgramada)
                {
                    DateTime DateActual = DateTime.Now;
                    if (DateActual.ToString("dd-MM-yyyy") != this.DateFechaDeCulminacion.ToString("dd-MM-yyyy"))
                    {
                        if (DateTime.Now > this.DateFechaDeCulminacion)
                        {
                            return "Red";
                        }
                    }
                    if (DateActual.ToString("dd-MM-yyyy") != this.DateFechaDeInicio.ToString("dd-MM-yyyy"))
                    {
                        if (DateTime.Now < this.DateFechaDeInicio)
                        {
                            return "Orange";
                        }
                    }
                }
                return "Green";
            }
        }

        /// <summary>
        /// Each change also raises StatusColorSemaforo, because the colour is computed from this
        /// date. DateFechaDeInicio and IsFechaProgramada do the same.
        /// </summary>
        public DateTime DateFechaDeCulminacion
        {
            get
            {
                return this._DateFechaDeCulminacion;

            }
            set
            {
                this._DateFechaDeCulminacion = value;
                RaisePropertyChanged("DateFechaDeCulminacion");
                RaisePropertyChanged("StatusColorSemaforo");
            }
        }

        public DateTime DateFechaDeInicio
        {
            get
            {
                return this._DateFechaDeInicio;

            }
            set
            {
                this._DateFechaDeInicio = value;
                RaisePropertyChanged("DateFechaDeInicio");
                RaisePropertyChanged("StatusColorSemaforo");
            }
        }

        public bool IsVisibleControles
        {
            get {
                return false;
            }
        }

        public bool IsFechaProgramada
        {
            get { return _IsFechaProgramada; }
            set
            {
                this._IsFechaProgramada = value;
                RaisePropertyChanged("IsFechaProgramada");
                RaisePropertyChanged("StatusColorSemaforo");
            }
        }

        /// <summary>
        /// Formats the host's currently selected API key name together with the form's build string
        /// through the item view model's helper, e.g. "A Ver. B". It has no backing field, so
        /// AppBuildString's setter raises it.
        /// </summary>
        public string ApiKeyNombreAndAppBuildString
        {
            get
            {
                return gestionFotoDePortadaViewModel.GetApiKeyNombreAndAppBuildString(FormFotoDePortada.GetApiKeyNombre(),AppBuildString);
            }
        }

        public bool IsSiempreMostrarPrimero
        {
            get { return _IsSiempreMostrarPrimero; }
            set
            {
                this._IsSiempreMostrarPrimero = value;
                RaisePropertyChanged("IsSiempreMostrarPrimero");
                RaisePropertyChanged("IsSiempreMostrarPrimeroTexto");
            }
        }

        public string SubTituloCondicionado
        {
            get { return _SubTituloCondicionado; }
            set
            {
                this._SubTituloCondicionado = value;
                RaisePropertyChanged("SubTituloCondicionado");
            }
        }

        public string TituloCondicionado
        {
            get { return _TituloCondicionado; }
            set
            {
                this._TituloCondicionado = value;
                RaisePropertyChanged("TituloCondicionado");
            }
        }

        public string AppBuildString
        {
            get { return _AppBuildString; }
            set
            {
                this._AppBuildString = value;
                RaisePropertyChanged("AppBuildString");
                RaisePropertyChanged("ApiKeyNombreAndAppBuildString");
            }
        }

        public string UrlAndContViewsUrl
        {
            get { return _UrlAndContViewsUrl; }
            set
            {
                this._UrlAndContViewsUrl = value;
                RaisePropertyChanged("UrlAndContViewsUrl");
            }
        }

        /// <summary>
        /// Empty when the flag is off. It is refreshed through IsSiempreMostrarPrimero's setter,
        /// which raises this name.
        /// </summary>
        public string IsSiempreMostrarPrimeroTexto
        {
            get
            {
                if (!this.IsSiempreMostrarPrimero)
                {
                    return "";
                }
                else
                {
                    return "Siempre mostrar y de primero";
                }
            }
        }

        public string EmpresaGrupoNombre
        {
            get { return _EmpresaGrupoNombre; }
            set
            {
                this._EmpresaGrupoNombre = value;
                RaisePropertyChanged("EmpresaGrupoNombre");
            }
        }

        public string SourceFoto
        {
            get { return _SourceFoto; }
            set
            {
                this._SourceFoto = value;
                RaisePropertyChanged("SourceFoto");
            }
        }

        /// <summary>
        /// Set only after a successful pick; it decides whether image bytes go out on save.
        /// </summary>
        public bool IsActualizarImagen { get; set; }

        public ICommand CommandCargarFotoDePortada
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await CargarFotoDePortadaAsync();
                });
            }
        }

        /// <summary>
        /// Does nothing on devices without gallery picking. The picked photo is scaled so that its
        /// larger side is at most 665 pixels, and its local path becomes SourceFoto so the preview
        /// shows it before any upload.
        /// </summary>
        private async Task CargarFotoDePortadaAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 665
                });
                
                // A cancelled pick returns null and keeps the earlier file.
                if (file == null)
                    return;

                mediaFileImagen = file;

                SourceFoto = mediaFileImagen.Path;

                IsActualizarImagen = true;
            }
        }

        public ICommand CommandGuardarFotoDePortada
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await GuardarFotoDePortadaAsync();
                });
            }
        }

        /// <summary>
        /// Shows the loading state and hides the action control while the request runs. On a
        /// non-200 status or any exception, the loading view is hidden and the same apology alert
        /// is shown; in both cases the item view model is left unchanged.
        /// </summary>
        private async Task GuardarFotoDePortadaAsync()
        {
            
            StatusOperacionViewLoading();
            this.IsVisibleRealizarOperacion = false;
            try
            {
                Fenroza.Lib.WebServices.Base.WebService webService = new Fenroza.Lib.WebServices.Base.WebService("console/guardarFotoDePortada.php");
                
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", Fenroza.Lib.WebServices.Base.WebService.EmpresaId.ToString());
                // Sent only if a new image was picked; otherwise the request carries no Imagen
                // key.
                if (this.IsActualizarImagen)
                {
                    webService.AddParametroJson("Imagen", Fenroza.Lib.WebServices.Base.WebService.GetBinario(this.mediaFileImagen.GetStream()));
                }
                webService.AddParametroJson("EmpresaGrupoId", this.FormFotoDePortada.GetEmpresaGrupoId().ToString());
                webService.AddParametroJson("ApiKeyId", this.FormFotoDePortada.GetApiKeyId().ToString());
                webService.AddParametroJson("AppBuildString", this.AppBuildString);
                webService.AddParametroJson("Titulo", this.TituloCondicionado);
                webService.AddParametroJson("SubTitulo", this.SubTituloCondicionado);
                webService.AddParametroJson("Url", this.UrlAndContViewsUrl);
                webService.AddParametroJson("IsSiempreMostrarPrimero", this.IsSiempreMostrarPrimero);
                webService.AddParametroJson("IsFechaProgramada", this.IsFechaProgramada);
                // Dates go out as yyyy-MM-dd and only when scheduling is on, so an unscheduled
                // photo sends no dates.
                if (this.IsFechaProgramada)
                {
                    webService.AddParametroJson("FechaDeInicio", this.DateFechaDeInicio.ToString("yyyy-MM-dd"));
                    webService.AddParametroJson("FechaDeCulminacion", this.DateFechaDeCulminacion.ToString("yyyy-MM-dd"));
                }
               
                if (this.IsEliminar)
                {
                    webService.AddParametroJson("IsEliminado", this.IsEliminar);
                }
                
                // In edit mode this is the item's id; in new mode it is the placeholder's 0.
                if(gestionFotoDePortadaViewModel != null)
                {
                    webService.AddParametroJson("Id", this.gestionFotoDePortadaViewModel.FotoDePortadaId.ToString());
                }

                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {
                    this.StatusOperacionViewExitoso();

                    // Writes the form values into the shared FotoDePortada so the list row shows
                    // them at once. Group and API key names and ids come from the host's current
                    // selection, not from the form's own fields.
                    if (this.gestionFotoDePortadaViewModel != null)
                    {
                        gestionFotoDePortadaViewModel.FotoDePortada.Source = this.SourceFoto;
                        gestionFotoDePortadaViewModel.FotoDePortada.Titulo = this.TituloCondicionado;
                        gestionFotoDePortadaViewModel.FotoDePortada.SubTitulo = this.SubTituloCondicionado;
                        gestionFotoDePortadaViewModel.FotoDePortada.Url = this.UrlAndContViewsUrl;
                        gestionFotoDePortadaViewModel.FotoDePortada.IsSiempreMostrarPrimero = this.IsSiempreMostrarPrimero;
                        gestionFotoDePortadaViewModel.FotoDePortada.EmpresaGrupoNombre = this.FormFotoDePortada.GetEmpresGrupoNombre();
                        gestionFotoDePortadaViewModel.FotoDePortada.ApiKeyNombre = this.FormFotoDePortada.GetApiKeyNombre();
                        gestionFotoDePortadaViewModel.FotoDePortada.IsFechaProgramada = this.IsFechaProgramada;
                        gestionFotoDePortadaViewModel.FotoDePortada.EmpresaGrupoId = this.FormFotoDePortada.GetEmpresaGrupoId();
                        gestionFotoDePortadaViewModel.FotoDePortada.ApiKeyId = this.FormFotoDePortada.GetApiKeyId();
                        gestionFotoDePortadaViewModel.FotoDePortada.AppBuildString = this.AppBuildString;
                        // All three flags are cleared, then exactly one is set from the form's
                        // colour: Green sets IsIniciada, Red sets IsCaducada and Orange sets
                        // IsEnEspera. The item view model's StatusColorSemaforo reads these back,
                        // with Orange as its fallback.
                        gestionFotoDePortadaViewModel.FotoDePortada.IsCaducada = false;
                        gestionFotoDePortadaViewModel.FotoDePortada.IsIniciada = false;
                        gestionFotoDePortadaViewModel.FotoDePortada.IsEnEspera = false;
                        if (this.StatusColorSemaforo.Equals("Green"))
                        {
                            gestionFotoDePortadaViewModel.FotoDePortada.IsIniciada = true;
                        }
                        if (this.StatusColorSemaforo.Equals("Red"))
                        {
                            gestionFotoDePortadaViewModel.FotoDePortada.IsCaducada = true;
                        }
                        if (this.StatusColorSemaforo.Equals("Orange"))
                        {
                            gestionFotoDePortadaViewModel.FotoDePortada.IsEnEspera = true;
                        }
                        // Stored as the same yyyy-MM-dd strings that the item view model parses
                        // back into dates. When scheduling is off, the earlier strings are kept.
                        if (this.IsFechaProgramada)
                        {
                            gestionFotoDePortadaViewModel.FotoDePortada.FechaDeInicio = this.DateFechaDeInicio.ToString("yyyy-MM-dd");
                            gestionFotoDePortadaViewModel.FotoDePortada.FechaDeCulminacion = this.DateFechaDeCulminacion.ToString("yyyy-MM-dd");
                        }
                        // Needed because the item view model's getters read FotoDePortada directly
                        // and have no setters that would raise change notices.
                        gestionFotoDePortadaViewModel.ActualizarVista();
   
                    }

                    // The form leaves the navigation stack before any list reload is requested.
                    await this.Navigation.PopAsync();

                    // Edits were already applied in place above, so only the create and delete
                    // paths ask the host to reload the whole list.
                    if ( this.IsNew || this.IsEliminar)
                    {
                        this.FormFotoDePortada.ActualizarListaDeFotosDePortada();
                    }
                    
                }
                else
                {
                    this.StatusOperacionViewIsVisible = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }

                // Shows the action control again once either status branch has finished.
                this.IsVisibleRealizarOperacion = true;
            }
            catch (Exception)
            {
                this.StatusOperacionViewIsVisible = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");

            }
        }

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

        private async Task AbrirUrlAsync()
        {
            // A relative or malformed link opens nothing.
            Uri uri;
            // The form opens its edited Url, so a link can be tried before it is saved.
            if (!string.IsNullOrEmpty(UrlAndContViewsUrl) && Uri.TryCreate(UrlAndContViewsUrl, UriKind.Absolute, out uri))
            {
                Device.OpenUri(uri);
            }
        }
    }
}
