/*
 * Backs the form for creating or editing one SubLinea of the Linea owned by a
 * GestionSubLineasViewModel. The constructor picks the mode from whether a SubLinea was passed,
 * and the mode sets the title and the button text. Saving shows a loading dialog and posts the
 * SubLinea with the company and line ids and the session token. On success it either hands a new
 * SubLinea to the parent or asks the parent to reload. Both parent paths refresh the parent view
 * and pop the form. Failures show an alert and leave the form open.
 */
using Acr.UserDialogs;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    /**
     * GestionSubLineaFormViewModel
     */
    public class GestionSubLineaFormViewModel : ViewModelBase
    {
        #region Attributes

        /// <summary>
        /// Parent list's view model. It supplies EmpresaId and LineaId, and receives AddSubLinea or
        /// ReloadSubLineas after a successful save.
        /// </summary>
        GestionSubLineasViewModel GestionSubLineasViewModel;

        /// <summary>
        /// In edit mode this is the same object shown in the list, so field changes made through
        /// the setters already alter the listed item, whether or not the save succeeds.
        /// </summary>
        SubLinea SubLinea;

        private string _Titulo;

        /// <summary>
        /// Chooses the title, the button text and whether a successful save adds the item or only
        /// reloads; becomes false after the first successful add.
        /// </summary>
        private bool IsNew { get; set; }

        #endregion

        #region Constructores

        public GestionSubLineaFormViewModel(GestionSubLineasViewModel GestionSubLineasViewModel, SubLinea SubLinea = null)
        {
            this.GestionSubLineasViewModel = GestionSubLineasViewModel;
            //Validamos si es un formulario para una nueva entidad o para una edicion
            if (SubLinea == null)
            {
                //Para una nueva entidad cargamos una nueva sub-línea
                this.SubLinea = new SubLinea();
                this.Titulo = "Nueva sub-línea";
                IsNew = true;
            }
            else
            {
                this.SubLinea = SubLinea;
                this.Titulo = "Editar sub-línea";
                IsNew = false;
            }
        }

        #endregion

        #region Getters And Setters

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


        public string Codigo
        {
            get
            {
                return SubLinea.Codigo;
            }
            set
            {
                SubLinea.Codigo = value;
                RaisePropertyChanged("Codigo");
            }
        }

        public string Nombre
        {
            get
            {
                return SubLinea.Nombre;
            }

            set
            {
                SubLinea.Nombre= value;
                RaisePropertyChanged("Nombre");
            }
        }

        public bool IsActiva
        {
            get
            {
                return SubLinea.IsActiva;
            }

            set
            {
                SubLinea.IsActiva = value;
                RaisePropertyChanged("IsActiva");
            }
        }

     
        public string TextButtonGuardar
        {
            get
            {
                // Computed from IsNew, which raises no notification, so GuardarSubLineaAsync
                // raises this property itself after switching modes.
                if (IsNew) return "Agregar nueva sub-línea";
                return "Guardar cambios";
            }
        }

        #endregion

        #region Commands

        public ICommand CommandGuardarSubLinea
        {
            get
            {
                return new DelegateCommand(async () => {
                    await GuardarSubLineaAsync();
                });
            }
        }

        private async System.Threading.Tasks.Task GuardarSubLineaAsync()
        {
            // Hidden again after the request returns, or in the catch, before any alert is shown.
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            //Realizamos el proceso para guardar en el serividor
            bool isOperacionExitosa = true;
            // isOperacionExitosa starts true, and each failure branch below sets it to false.
            try
            {

                WebService webService = new WebService("console/guardarSubLinea.php");

                // The whole SubLinea object is sent as one parameter, alongside the ids taken from
                // the parent.
                webService.AddParametroJson("SubLinea", SubLinea);
                webService.AddParametroJson("EmpresaId", GestionSubLineasViewModel.EmpresaId);
                webService.AddParametroJson("LineaId", GestionSubLineasViewModel.LineaId);

                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                //Realizamos la solicitud
                await webService.SendPostJsonAsync();
                //cerramos el cargador
                UserDialogs.Instance.HideLoading();

                //Recibimos el resultado-------------
                if (webService.StatusCodeIs200())
                {
                    ResultadoWebService resultado = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);

                    if (resultado.IsOperacionExitosa)
                    {
                        //Si la operacion fue exitosa, modificamos la entidad actual
                        //  para que refleje la llave
                        SubLinea.LineaId = GestionSubLineasViewModel.LineaId;
                        // LineaId comes from the parent and Id from the server's IdAfectado, so a
                        // new item carries its key before it is added to the list.
                        SubLinea.Id = resultado.IdAfectado;
                    }
                    else
                    {
                        isOperacionExitosa = false;
                        // When the server reports failure, its own message is shown to the user.
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                    }

                }
                else
                {
                    isOperacionExitosa = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
                //---------------------------------
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                isOperacionExitosa = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            //Si la operación fue exitosa, agregamos la nueva sub-línea o recargamos la vista
            if (isOperacionExitosa)
            {
                //Si se esta agregando una nueva SubLinea
                if(IsNew)
                {
                    // AddSubLinea appends the item and then reloads, which pops this form. IsNew
                    // is then reset, so a later save on this instance would take the edit path.
                    GestionSubLineasViewModel.AddSubLinea(SubLinea);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    // Se esta editando una SubLinea existente, por tanto unicamente recargamos la vista 
                    GestionSubLineasViewModel.ReloadSubLineas();
                }      
                
                // A second hide after the parent callbacks; the dialog was already hidden once
                // after the request.
                UserDialogs.Instance.HideLoading();
            }


        }

        #endregion
    }

}
