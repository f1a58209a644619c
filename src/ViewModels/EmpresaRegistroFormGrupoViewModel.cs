/*
 * Backs a form that creates or edits one group of a company, with a name and latitude and
 * longitude kept as strings on an EmpresaGrupo object. The constructor decides create or edit from
 * whether a group was passed, which sets the title, IsNew and the button text. Saving posts the
 * group only when the parent has a nonzero EmpresaId; on success it stores the company id and the
 * returned id on the group, then adds it to the parent when new or asks the parent to reload when
 * edited.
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
    public class EmpresaRegistroFormGrupoViewModel : ViewModelBase
    {

        /// <summary>
        /// Supplies EmpresaId, used both to gate the request and for IsVisibleNotaLlegadoAlPunto.
        /// </summary>
        EmpresaRegistroGruposViewModel EmpresaRegistroGruposViewModel;

        /// <summary>
        /// When editing, the caller's own group object, so edits reach it before any save.
        /// </summary>
        EmpresaGrupo EmpresaGrupo;

        //Propiedades Privadas
        private string _Titulo;

        private bool IsNew { get; set; }

        /// <summary>
        /// Null starts a blank group titled "Nuevo grupo"; otherwise the passed group is edited in
        /// place.
        /// </summary>
        public EmpresaRegistroFormGrupoViewModel(EmpresaRegistroGruposViewModel EmpresaRegistroGruposViewModel, EmpresaGrupo empresaGrupo = null)
        {
            this.EmpresaRegistroGruposViewModel = EmpresaRegistroGruposViewModel;

            if (empresaGrupo == null)
            {
                EmpresaGrupo = new EmpresaGrupo();
                Titulo = "Nuevo grupo";
                IsNew = true;
                
            }
            else
            {
                this.EmpresaGrupo = empresaGrupo;
                Titulo = "Editar grupo";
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
                return EmpresaGrupo.Nombre;
            }
            set
            {
                EmpresaGrupo.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }
        /// <summary>
        /// Latitude and longitude are kept as text; no parsing or range check happens in this view
        /// model.
        /// </summary>
        public string Latitud
        {
            get
            {
                return EmpresaGrupo.Latitud;
            }
            set
            {
                EmpresaGrupo.Latitud = value;
                RaisePropertyChanged("Latitud");
            }
        }

        public string Longitud
        {
            get
            {
                return EmpresaGrupo.Longitud;
            }
            set
            {
                EmpresaGrupo.Longitud = value;
                RaisePropertyChanged("Longitud");
            }
        }

        /// <summary>
        /// Como en EmpresaRegistroViewModel: visible solo mientras la empresa es nueva (EmpresaId 0)
        /// </summary>
        public bool IsVisibleNotaLlegadoAlPunto => EmpresaRegistroGruposViewModel.EmpresaId == 0;

        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                    return "Agregar nuevo grupo";
                return "Guardar cambios";
            }
        }

        public ICommand CommandGuardarGrupo
        {
            get
            {
                return new DelegateCommand(async () => await GuardarGrupoAsync());
            }
        }

        /// <summary>
        /// Example: EmpresaId 7 and a successful reply with IdAfectado 15 give the group EmpresaId
        /// 7 and Id 15 before it is added; EmpresaId 0 sends nothing and adds the group with its
        /// ids unchanged.
        /// </summary>
        async Task GuardarGrupoAsync()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            bool is_guardado = true;

            if (EmpresaRegistroGruposViewModel.EmpresaId != 0)
            {
                try
                {
                    WebService WebServiceEnviarDatosDeGruposEmpresaRegistro = new WebService("fenroza/guardarRegistroDeGrupo.php");
                    // Sends the group with the company id and the session token, which must
                    // already be set.
                    WebServiceEnviarDatosDeGruposEmpresaRegistro.AddParametroJson("Grupo", EmpresaGrupo);
                    WebServiceEnviarDatosDeGruposEmpresaRegistro.AddParametroJson("EmpresaId", EmpresaRegistroGruposViewModel.EmpresaId);
                    WebServiceEnviarDatosDeGruposEmpresaRegistro.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    await WebServiceEnviarDatosDeGruposEmpresaRegistro.SendPostJsonAsync();

                    //Ocultando el loading
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    // Non-200 replies show a generic message; a 200 reporting failure shows the
                    // server's Mensaje.
                    if (WebServiceEnviarDatosDeGruposEmpresaRegistro.StatusCodeIs200())
                    {
                        ResultadoWebService ResultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(WebServiceEnviarDatosDeGruposEmpresaRegistro.GetHttpRespuesta().Content);
                        if (ResultadoWebService.IsOperacionExitosa)
                        {
                            EmpresaGrupo.EmpresaId = EmpresaRegistroGruposViewModel.EmpresaId;
                            EmpresaGrupo.Id = ResultadoWebService.IdAfectado;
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

                    // Any exception from sending or parsing ends here with the generic message.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    is_guardado = false;
                    await App.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");


                }
            }

            if (is_guardado)
            {
                if (IsNew)
                {
                    // Adds only a new group, then clears IsNew so a second save reloads the list
                    // instead.
                    EmpresaRegistroGruposViewModel.AddEmpresaGrupo(EmpresaGrupo);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    EmpresaRegistroGruposViewModel.ReloadGrupos();
                }

                // Hides the dialog on the EmpresaId 0 path, where no earlier hide ran.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            }

           
        }
    }
}
