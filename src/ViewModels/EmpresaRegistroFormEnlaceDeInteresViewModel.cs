/*
 * Backs a form that creates or edits one link of interest for a company; Nombre, Descripcion, Url
 * and IsActivo read and write straight through to an EnlaceDeInteres object, and no lists are
 * loaded. The constructor argument fixes create or edit in IsNew, which also sets the title and
 * button text. Saving posts the link only when the parent has a nonzero EmpresaId, stores the
 * returned id on success, and then adds the link to the parent or asks the parent to reload.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;
using System.Threading.Tasks;
using Fenroza.Views;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroFormEnlaceDeInteresViewModel : ViewModelBase
    {

        /// <summary>
        /// Supplies the EmpresaId that gates the request and receives the new link or a reload
        /// request.
        /// </summary>
        EmpresaRegistroEnlacesDeInteresViewModel EmpresaRegistroEnlacesDeInteresViewModel;

        /// <summary>
        /// When editing, the caller's own object, so edits reach it before any save.
        /// </summary>
        EnlaceDeInteres EnlaceDeInteres;

        //Propiedades Privadas
        private string _Titulo;

        private bool IsNew { get; set; }

        /// <summary>
        /// Null starts a blank link titled "Nuevo enlace de Interes"; otherwise the passed link is
        /// edited in place.
        /// </summary>
        public EmpresaRegistroFormEnlaceDeInteresViewModel(EmpresaRegistroEnlacesDeInteresViewModel EmpresaRegistroEnlacesDeInteresViewModel, EnlaceDeInteres EnlaceDeInteres = null)
        {
            this.EmpresaRegistroEnlacesDeInteresViewModel = EmpresaRegistroEnlacesDeInteresViewModel;

            if (EnlaceDeInteres == null)
            {
                this.EnlaceDeInteres = new EnlaceDeInteres();
                Titulo = "Nuevo enlace de Interes";
                IsNew = true;
            }
            else
            {
                this.EnlaceDeInteres = EnlaceDeInteres;
                Titulo = "Editar enlace de Interes";
                IsNew = false;
            }
        }

        public string Titulo
        {
            get
            {
                return _Titulo;
            }
            set
            {
                _Titulo = value;
                RaisePropertyChanged("Titulo");
            }
        }

        public string Nombre
        {
            get
            {
                return EnlaceDeInteres.Nombre;
            }
            set
            {
                EnlaceDeInteres.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

        public string Descripcion
        {
            get
            {
                return EnlaceDeInteres.Descripcion;
            }
            set
            {
                EnlaceDeInteres.Descripcion = value;
                RaisePropertyChanged("Descripcion");
            }
        }

        public string Url
        {
            get
            {
                return EnlaceDeInteres.Url;
            }
            set
            {
                // Stored as typed; the address is not checked or normalised here.
                EnlaceDeInteres.Url = value;
                RaisePropertyChanged("Url");
            }
        }

        public bool IsActivo
        {
            get
            {
                return EnlaceDeInteres.IsActivo;
            }
            set
            {
                EnlaceDeInteres.IsActivo = value;
                RaisePropertyChanged("IsActivo");
            }
        }

        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                    return "Agregar nuevo enlace";
                return "Guardar cambios";
            }
        }

        public ICommand CommandGuardarEnlaceDeInteres
        {
            get
            {
                return new DelegateCommand(async () => await GuardarEnlaceDeInteresAsync());
            }
        }

        /// <summary>
        /// Example: EmpresaId 7 and a successful reply with IdAfectado 15 set EnlaceDeInteresId to
        /// 15 and add the link; EmpresaId 0 sends nothing and adds it with no id.
        /// </summary>
        async Task GuardarEnlaceDeInteresAsync()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            bool is_guardado = true;

            if (EmpresaRegistroEnlacesDeInteresViewModel.EmpresaId != 0)
            {
                try
                {
                    WebService WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro = new WebService("fenroza/guardarRegistroDeEnlaceDeInteres.php");
                    // Sends the link with the company id and the session token, which must already
                    // be set.
                    WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro.AddParametroJson("EnlaceDeInteres", EnlaceDeInteres);
                    WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro.AddParametroJson("EmpresaId", EmpresaRegistroEnlacesDeInteresViewModel.EmpresaId);
                    WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    await WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro.SendPostJsonAsync();

                    //Ocultando el loading
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    // Non-200 replies get a generic message; a 200 reporting failure shows the
                    // server's Mensaje.
                    if (WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro.StatusCodeIs200())
                    {
                        ResultadoWebService ResultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(WebServiceEnviarDatosDeEnlaceDeInteresEmpresaRegistro.GetHttpRespuesta().Content);
                        if (ResultadoWebService.IsOperacionExitosa)
                        {
                            // Only the link's own id is updated; no company id is written onto it.
                            EnlaceDeInteres.EnlaceDeInteresId = ResultadoWebService.IdAfectado;
                        }
                        else
                        {
                            is_guardado = false;
                            await App.Current.MainPage.DisplayAlert("Disculpa", ResultadoWebService.Mensaje, "Aceptar");
                        }
                    }
                    else
                    {
                        is_guardado = false;
                        await App.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                catch (Exception e)
                {

                    // Exceptions from sending or parsing show the same generic message.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    is_guardado = false;
                    await App.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");


                }
            }

            if (is_guardado)
            {
                if (IsNew)
                {
                    // New links go to the parent once, then IsNew is false so later saves reload
                    // instead.
                    EmpresaRegistroEnlacesDeInteresViewModel.AddEnlaceDeInteres(EnlaceDeInteres);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    EmpresaRegistroEnlacesDeInteresViewModel.ReloadEnlacesDeInteres();
                }

                // Hides the dialog on the EmpresaId 0 path, where nothing hid it earlier.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            }


        }
    }
}
