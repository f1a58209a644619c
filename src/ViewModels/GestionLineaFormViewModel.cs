/*
 * Backs the page that creates or edits one product line. Codigo, Nombre and IsActiva write
 * straight through to the held Linea. GuardarLineaAsync posts that Linea as JSON. On success it
 * records the company id and the returned id, then asks the owning GestionLineasViewModel to add
 * the line or reload.
 */
using Acr.UserDialogs;

using Newtonsoft.Json;

using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;

using Fenroza.ViewModels.Lib;

using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionLineaFormViewModel : ViewModelBase
    {

        private GestionLineasViewModel GestionLineasViewModel;
        private Linea Linea;

        /// <summary>
        /// A null Linea starts a new, empty one with IsNew true. Otherwise the given instance is
        /// edited in place.
        /// </summary>
        public GestionLineaFormViewModel(GestionLineasViewModel GestionLineasViewModel, Linea Linea = null)
        {
            this.GestionLineasViewModel = GestionLineasViewModel;
            if (Linea == null)
            {
                this.Linea = new Linea();
                Titulo = "Nueva línea";
                IsNew = true;
            }
            else
            {
                this.Linea = Linea;
                Titulo = "Editar línea";
                IsNew = false;
            }

        }

        private string _Titulo;
        public string Titulo
        {
            set
            {
                _Titulo = value;
                RaisePropertyChanged("Titulo");
            }
            get
            {
                return _Titulo;
            }
        }

        /// <summary>
        /// Edits change the Linea that was passed in right away, before any save.
        /// </summary>
        public string Codigo
        {
            get
            {
                return Linea.Codigo;
            }
            set
            {
                Linea.Codigo = value;
                RaisePropertyChanged("Codigo");
            }
        }

        public string Nombre
        {
            get
            {
                return Linea.Nombre;
            }
            set
            {
                Linea.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

        public bool IsActiva
        {
            get
            {
                return Linea.IsActiva;
            }
            set
            {
                Linea.IsActiva = value;
                RaisePropertyChanged("IsActiva");
            }
        }

        /// <summary>
        /// Chooses the button text and whether a successful save calls AddLinea or ReloadLineas. It
        /// turns false after the first add.
        /// </summary>
        private bool IsNew { set; get; }
        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                {
                    return "Agregar nueva línea";
                }
                return "Guardar cambios";
            }
        }

        public ICommand CommandGuardarLinea
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await GuardarLineaAsync();
                });
            }
        }

        /// <summary>
        /// is_guardado starts true and is set to false by each failure path. Those paths cover a
        /// result that is not successful, a status other than 200 and an exception, and each shows
        /// an alert. Only a save that stays true updates the parent.
        /// </summary>
        private async Task GuardarLineaAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            bool is_guardado = true;
            try
            {
                WebService webService = new WebService("console/guardarLinea.php");
                webService.AddParametroJson("Linea", Linea);
                webService.AddParametroJson("EmpresaId", GestionLineasViewModel.EmpresaId);
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await webService.SendPostJsonAsync();
                // The spinner is hidden before the response is checked, so an alert is not shown
                // underneath it.
                UserDialogs.Instance.HideLoading();
                if (webService.StatusCodeIs200())
                {
                    ResultadoWebService resultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                    if (resultadoWebService.IsOperacionExitosa == true)
                    {
                        // The company id comes from the parent, and the server's IdAfectado
                        // becomes the Linea's id. A further save of this form then targets that
                        // record.
                        Linea.EmpresaId = GestionLineasViewModel.EmpresaId;
                        Linea.Id = resultadoWebService.IdAfectado;
                    }
                    else
                    {
                        is_guardado = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", resultadoWebService.Mensaje, "Aceptar");
                    }
                }
                else
                {
                    is_guardado = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                is_guardado = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            // A new line goes to AddLinea, and IsNew flips so the button shows the edit text. An
            // existing one goes to ReloadLineas.
            if (is_guardado == true)
            {
                if (IsNew == true)
                {
                    GestionLineasViewModel.AddLinea(Linea);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    GestionLineasViewModel.ReloadLineas();
                }

                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
