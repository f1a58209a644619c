/*
 * Wraps one FotoDePortada for display in the list and owns that item's commands: opening its link,
 * editing it in GestionFotoDePortadaFormularioPage and deleting it on the server. Most display
 * properties read the model on every get and have no setters. Whoever changes the model in place
 * must therefore call ActualizarVista to refresh bindings; the form view model does this after a
 * save.
 */
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionFotoDePortadaViewModel : ViewModelBase
    {
        string _SourceFoto;
        string _NumeroDePosicion ;
        bool _IsVisibleFotoDePortada;
        bool _IsSiempreMostrarPrimero;
        bool _IsFechaProgramada;

        /// <summary>
        /// Shared model object: the edit form changes it directly, so no new instance is created
        /// after an edit.
        /// </summary>
        public FotoDePortada FotoDePortada { get; set; }

        /// <summary>
        /// Position, pinning and scheduling flags are copied into backing fields here, while most
        /// other display properties read the model live.
        /// </summary>
        public GestionFotoDePortadaViewModel(INavigation navigation,FotoDePortada fotoDePortada)
        {
            this.Navigation = navigation;
            this.FotoDePortada = fotoDePortada;
            this.NumeroDePosicion = fotoDePortada.NumeroDePosicion;
            this.IsSiempreMostrarPrimero = fotoDePortada.IsSiempreMostrarPrimero;
            this.IsFechaProgramada = fotoDePortada.IsFechaProgramada;
            this.IsVisibleFotoDePortada = true;
        }

        public string SourceFoto
        {
            get
            {
                return FotoDePortada.Source;
            }
        }

        /// <summary>
        /// Hidden while a delete request runs and shown again if the delete fails.
        /// </summary>
        public bool IsVisibleFotoDePortada
        {
            get{
                return _IsVisibleFotoDePortada;
            }
            set
            {
                _IsVisibleFotoDePortada = value;
                RaisePropertyChanged("IsVisibleFotoDePortada");
            }
        }

        public string NumeroDePosicion
        {
            get { return _NumeroDePosicion; }
            set
            {
                this._NumeroDePosicion = value;
                RaisePropertyChanged("NumeroDePosicion");
            }
        }

        public string EmpresaGrupoNombre
        {
            get
            {
                return FotoDePortada.EmpresaGrupoNombre;
            }
        }

        public string IsSiempreMostrarPrimeroTexto
        {
            get
            {
                if (!FotoDePortada.IsSiempreMostrarPrimero)
                {
                    return "";
                }else
                {
                    return "Siempre mostrar y de primero";
                }
            }
        }

        /// <summary>
        /// Example: Url "a/b" with ContViewsUrl 12 gives "a/b (12)"; a null or empty Url gives ""
        /// with no count. The edit form uses the plain Url property instead.
        /// </summary>
        public string UrlAndContViewsUrl
        {
            get
            {
                string text = "";
                if (!string.IsNullOrEmpty(FotoDePortada.Url))
                {
                    text += FotoDePortada.Url + " (" + this.FotoDePortada.ContViewsUrl.ToString() +")";
                }
                return text;
            }
        }

        public string ApiKeyNombreAndAppBuildString
        {
            get
            {
                return GetApiKeyNombreAndAppBuildString(FotoDePortada.ApiKeyNombre,FotoDePortada.AppBuildString);
            }
        }

        /// <summary>
        /// Adds a space only when both parts exist: ("A", "B") gives "A Ver. B", (null, "B") gives
        /// "Ver. B", ("A", "") gives "A", and two empty values give "". The form view model calls
        /// this too, so both screens format the text the same way.
        /// </summary>
        public string GetApiKeyNombreAndAppBuildString(string api, string version)
        {
            string text = "";
            if (!string.IsNullOrEmpty(api))
            {
                text += api;
            }
            if (!string.IsNullOrEmpty(version))
            {
                if (text != "")
                {
                    text += " ";
                }
                text += "Ver. " + version;
            }
            return text;
        }

        /// <summary>
        /// Placeholder shown only for an empty title. The form copies the raw Titulo, so this
        /// placeholder is not sent back as a title.
        /// </summary>
        public string TituloCondicionado
        {
            get
            {
                if (!string.IsNullOrEmpty(FotoDePortada.Titulo))
                {
                    return FotoDePortada.Titulo;
                }
                else
                {
                    return "-- sin titulo --";
                }
            }
        }

        public string SubTituloCondicionado
        {
            get
            {
                if (!string.IsNullOrEmpty(FotoDePortada.SubTitulo))
                {
                    return FotoDePortada.SubTitulo;
                }
                else
                {
                    return "-- sin sub-titulo --";
                }
            }
        }

        public string Url
        {
            get
            {
                return FotoDePortada.Url;
            }
        }

        /// <summary>
        /// Reads the flags that the form sets after a save. IsCaducada wins over IsIniciada, and
        /// with neither set the photo counts as waiting (Orange).
        /// </summary>
        public string StatusColorSemaforo
        {
            get
            {
                if (this.FotoDePortada.IsCaducada)
                {
                    return "Red";
                }
                if (this.FotoDePortada.IsIniciada)
                {
                    return "Green";
                }
                return "Orange";
            }
        }

        public bool IsSiempreMostrarPrimero
        {
            get {
                return _IsSiempreMostrarPrimero;
            }
            set
            {
                _IsSiempreMostrarPrimero = value;
                RaisePropertyChanged("IsSiempreMostrarPrimero");
                RaisePropertyChanged("IsSiempreMostrarPrimeroTexto");
            }
        }

        public bool IsFechaProgramada
        {
            get
            {
                return _IsFechaProgramada;
            }
            set
            {
                _IsFechaProgramada = value;
                RaisePropertyChanged("IsFechaProgramada");
            }
        }

        public bool IsVisibleControles
        {
            get {
                return true;
            }
        }

        public string AppBuildString
        {
            get
            {
                return FotoDePortada.AppBuildString;
            }
        }

        public string Titulo
        {
            get
            {
                return FotoDePortada.Titulo;
            }
        }

        public string SubTitulo
        {
            get
            {
                return FotoDePortada.SubTitulo;
            }
        }

        public int FotoDePortadaId
        {
            get
            {
                return FotoDePortada.Id;
            }
        }

        /// <summary>
        /// Parses the stored string with the current culture's rules. The form reads this and
        /// DateFechaDeCulminacion only when IsFechaProgramada is true.
        /// </summary>
        public DateTime DateFechaDeInicio
        {
            get { return DateTime.Parse(this.FotoDePortada.FechaDeInicio); }
           
        }

        public DateTime DateFechaDeCulminacion
        {
            get { return DateTime.Parse(this.FotoDePortada.FechaDeCulminacion); }

        }

        /// <summary>
        /// Raises the getters that derive from FotoDePortada. Call it after the model has been
        /// changed in place, because those getters cannot raise notices themselves.
        /// </summary>
        internal void ActualizarVista()
        {
            RaisePropertyChanged("SourceFoto");
            RaisePropertyChanged("EmpresaGrupoNombre");
            RaisePropertyChanged("IsSiempreMostrarPrimero");
            RaisePropertyChanged("UrlAndContViewsUrl");
            RaisePropertyChanged("ApiKeyNombreAndAppBuildString");
            RaisePropertyChanged("TituloCondicionado");
            RaisePropertyChanged("SubTituloCondicionado");
            RaisePropertyChanged("StatusColorSemaforo");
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
            Uri uri;
            if (!string.IsNullOrEmpty(FotoDePortada.Url) && Uri.TryCreate(FotoDePortada.Url, UriKind.Absolute, out uri))
            {
                Device.OpenUri(uri);
            }
            
        }

        public ICommand CommandEditarFotoDePortada
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await EditarFotoDePortadaAsync();
                });
            }
        }

        /// <summary>
        /// Hands this instance to the form page, so the edit acts on this item rather than on a
        /// copy.
        /// </summary>
        private async Task EditarFotoDePortadaAsync()
        {
            GestionFotoDePortadaFormularioPage pagina = new GestionFotoDePortadaFormularioPage(this);
            await this.Navigation.PushAsync(pagina);
        }

        public ICommand CommandEliminarFotoDePortada
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await EliminarFotoDePortadaAsync();
                });
            }
        }

        /// <summary>
        /// Asks for confirmation first, and "No" changes nothing. The row is hidden before the
        /// request. It is shown again with an alert if the status is not 200 or the body reports
        /// failure, so a successful delete leaves it hidden without a list reload.
        /// </summary>
        private async Task EliminarFotoDePortadaAsync()
        {
            bool presionoSi = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("¿Eliminar foto de portada? ", "Presione Si para confirmar o de lo contrario presione No", "Si", "No");

            if (presionoSi)
            {
                this.IsVisibleFotoDePortada = false;
                
                WebService webService = new WebService("console/eliminarFotoDePortada.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("FotoDePortadaId", this.FotoDePortada.Id.ToString());

                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {
                    // A 200 status alone is not enough; the response body must also report
                    // IsOperacionExitosa.
                    var resultado = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);

                    if (!resultado.IsOperacionExitosa)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se puedo eliminar la foto de portada nro "+ this.FotoDePortada.NumeroDePosicion, "Aceptar");
                        this.IsVisibleFotoDePortada = true;
                    }
                }
                else
                {
                    this.IsVisibleFotoDePortada = true;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se puedo eliminar la foto de portada nro " + this.FotoDePortada.NumeroDePosicion, "Aceptar");
                }
            }

            
        }
    }
}
