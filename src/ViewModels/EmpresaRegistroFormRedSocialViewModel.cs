/*
 * Backs the form for adding or editing one social network entry of a company registration. The
 * constructor treats a missing RedSocial as a new entry and loads the catalogue of networks from
 * ColeccionWebService for the picker. Picking a catalogue item copies its id, icon, color and name
 * into the edited RedSocial, while Url and IsActiva write straight through to it. Saving posts the
 * entry to the server when the parent has a nonzero EmpresaId. It then hands the result back to
 * the parent EmpresaRegistroRedesSocialesViewModel, which redraws its view and pops this page.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroFormRedSocialViewModel : ViewModelBase
    {
        /// <summary>
        /// True until the first successful save of a new entry; it picks the button text and
        /// decides whether saving adds to the parent list or only reloads it.
        /// </summary>
        private bool IsNew { get; set; }
        /// <summary>
        /// Parent list view model; it supplies EmpresaId and receives the saved entry.
        /// </summary>
        private EmpresaRegistroRedesSocialesViewModel EmpresaRegistroRedesSocialesViewModel;
        /// <summary>
        /// The entry being edited; a passed-in instance is modified in place, not copied.
        /// </summary>
        private RedSocial RedSocial;
        #region attributes
        private string _Titulo;

        private List<RedSocial> _RedesSociales;
        private RedSocial _RedSocialSeleccionada;
        #endregion

        public EmpresaRegistroFormRedSocialViewModel(EmpresaRegistroRedesSocialesViewModel EmpresaRegistroRedesSocialesViewModel, RedSocial RedSocial = null)
        {
            this.EmpresaRegistroRedesSocialesViewModel = EmpresaRegistroRedesSocialesViewModel;
            if (RedSocial == null)
            {
                this.RedSocial = new RedSocial();
                this.Titulo = "Nueva red Social";
                this.IsNew = true;
            }
            else
            {
                this.RedSocial = RedSocial;
                this.Titulo = "Editar red Social";
                this.IsNew = false;
            }

            // Called synchronously from the constructor, since it returns the list directly.
            RedesSociales = new ColeccionWebService().GetListRedesSociales();
        }

        public string Titulo
        {
            get { return _Titulo; }
            set { _Titulo = value; RaisePropertyChanged("Titulo"); }
        }

        #region RedesSociales

        public List<RedSocial> RedesSociales { get => _RedesSociales; set { _RedesSociales = value; RaisePropertyChanged("RedesSociales"); } }

        public RedSocial RedSocialSeleccionada
        {
            // Returns the catalogue item whose RedSocialId matches the edited entry rather than
            // the stored backing field, so an existing entry shows its network preselected; with
            // no catalogue or no match it returns null.
            get
            {
                if (RedesSociales != null)
                {
                    foreach (RedSocial item in RedesSociales)
                    {
                        if (item.RedSocialId.Equals(RedSocial.RedSocialId))
                            return item;
                    }
                }
                return null;
            }
            set
            {
                _RedSocialSeleccionada = value;
                if (value != null)
                {
                    RedSocial.RedSocialId = _RedSocialSeleccionada.RedSocialId;
                    RedSocial.SourceIcono = _RedSocialSeleccionada.SourceIcono;
                    RedSocial.Color = _RedSocialSeleccionada.Color;
                    RedSocial.Nombre = _RedSocialSeleccionada.Nombre;
                    // An existing Url is kept; only an empty one is prefilled with the catalogue
                    // item's base Url.
                    if (String.IsNullOrEmpty(Url))
                        Url = _RedSocialSeleccionada.Url;
                }
                else
                {
                    // Clearing the selection resets the copied fields to 0 and empty strings but
                    // leaves Url as it was.
                    RedSocial.RedSocialId = 0;
                    RedSocial.SourceIcono = "";
                    RedSocial.Color = "";
                    RedSocial.Nombre = "";
                }

                RaisePropertyChanged("RedSocialSeleccionada");

                // EjemploUrl depends on the selection, so it is re-announced here.
                RaisePropertyChanged("EjemploUrl");
            }
        }

        /// <summary>
        /// Reads the backing field, which only the setter assigns, so it stays empty until the user
        /// picks a network; a base Url of X gives X/nombredesuredsocial.
        /// </summary>
        public string EjemploUrl
        {
            get
            {
                if (_RedSocialSeleccionada == null)
                    return "";

                return _RedSocialSeleccionada.Url + "/nombredesuredsocial";
            }
        }

        public string Url
        {
            get => RedSocial.Url;
            set
            {
                RedSocial.Url = value;
                RaisePropertyChanged("Url");
            }
        }

        public bool IsActiva
        {
            get => RedSocial.IsActiva;
            set
            {
                RedSocial.IsActiva = value;
                RaisePropertyChanged("IsActiva");
            }
        }
        #endregion

        #region commandButtons

        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                    return "Agregar nueva red";

                return "Guardar cambios";
            }
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand around the same save routine.
        /// </summary>
        public ICommand CommandGuardarRedSocial => new DelegateCommand(async () => { await GuardarRedSocialAsync(); });
        async Task GuardarRedSocialAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            bool is_guardado = true;
            // With EmpresaId 0 no request is sent and is_guardado stays true, so the entry only
            // goes into the parent's in-memory list.
            if (EmpresaRegistroRedesSocialesViewModel.EmpresaId != 0)
            {
                try
                {
                    WebService webService = new WebService("fenroza/guardarRegistroDeRedSocial.php");
                    webService.AddParametroJson("RedSocial", RedSocial);
                    webService.AddParametroJson("EmpresaId", EmpresaRegistroRedesSocialesViewModel.EmpresaId);

                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                    await webService.SendPostJsonAsync();
                    // The loading dialog is hidden right after the request, before any alert below
                    // is shown.
                    UserDialogs.Instance.HideLoading();

                    if (webService.StatusCodeIs200())
                    {
                        ResultadoWebService respuestaDelServicio = JsonConvert.DeserializeObject<ResultadoWebService>(
                            webService.GetHttpRespuesta().Content
                        );
                        if (respuestaDelServicio.IsOperacionExitosa)
                        {
                            // The server's IdAfectado becomes EmpresaRedSocialId, so a later save
                            // of the same object sends that id along with it.
                            RedSocial.EmpresaRedSocialId = respuestaDelServicio.IdAfectado;
                        }
                        else
                        {
                            is_guardado = false;
                            await Application.Current.MainPage.DisplayAlert(
                                "Disculpa",
                                respuestaDelServicio.Mensaje,
                                "Aceptar"
                            );
                        }
                    }
                    else
                    {
                        is_guardado = false;
                        await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                catch (Exception)
                {
                    UserDialogs.Instance.HideLoading();
                    is_guardado = false;
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }

            // Every failure path has already set is_guardado to false and shown an alert, so the
            // parent is left untouched.
            if (is_guardado)
            {
                if (IsNew)
                {
                    // AddRedSocial appends the entry, redraws the parent view and pops this page.
                    EmpresaRegistroRedesSocialesViewModel.AddRedSocial(RedSocial);
                    // Cleared so that a further save from this instance reloads the parent instead
                    // of adding the entry again; the button label is re-announced to show its edit
                    // text.
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    EmpresaRegistroRedesSocialesViewModel.ReloadRedesSociales();
                }

                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion
    }
}
