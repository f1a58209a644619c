/*
 * Backs the page that creates or edits one hashtag. Every bound field reads and writes straight
 * through to the held Hashtag, so that object is the whole form state. Picking a Linea loads its
 * SubLinea list. The two connection switches zero or refill LineaId and SubLineaId. Saving and
 * deleting both go through GuardarAsync, which posts the whole Hashtag as JSON. On success it
 * stores the returned id and tells the owning list view model to add the hashtag or reload.
 * Deleting only sets IsEliminado before that same save, and each failure path clears the flag
 * again.
 */
using Acr.UserDialogs;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Newtonsoft.Json;

using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;

using Fenroza.ViewModels.Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class GestionHashtagFormViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplies EmpresaId for loading the lines and receives the result of a successful save
        /// through AddHashtag or ReloadHashtags.
        /// </summary>
        private GestionHashtagListadoViewModel GestionHashtagListadoViewModel;
        private Hashtag Hashtag;

        /// <summary>
        /// A null hashtag starts a new, empty one with IsNew true. An existing one sets the
        /// switches from its ids, where 0 means not connected. For example, LineaId 5 and
        /// SubLineaId 0 give a line switch that is on and a sub-line switch that is off.
        /// </summary>
        public GestionHashtagFormViewModel(GestionHashtagListadoViewModel GestionHashtagListadoViewModel, Hashtag Hashtag = null)
        {
            this.GestionHashtagListadoViewModel = GestionHashtagListadoViewModel;
            this.Hashtag = Hashtag;
            if (Hashtag == null)
            {
                this.Hashtag = new Hashtag();
                Titulo = "Nuevo hashtag de portada";
                // This runs the setter, which also zeroes LineaId and SubLineaId on the fresh
                // Hashtag.
                IsConectadoConLinea = false;
                IsNew = true;
            }
            else
            {
                Titulo = "Editar hashtag de portada";
                IsNew = false;
                // The setter runs here while Lineas is still null. LineaSeleccionada then returns
                // null, so an existing LineaId is left as it is when the switch is on.
                IsConectadoConLinea = (Hashtag.LineaId == 0) ? false : true;
                // When the switch is on, SubLineas is still null and SubLineaId is kept. When it
                // is off, the setter zeroes SubLineaId.
                IsConectadoConSubLinea = (Hashtag.SubLineaId == 0) ? false : true;
            }

            ColeccionWebService coleccionWebService = new ColeccionWebService();
            // Lines are loaded here for the list's company. Sub-lines load only later, when a line
            // is selected.
            Lineas = coleccionWebService.GetListLineas(GestionHashtagListadoViewModel.EmpresaId);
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
        /// Changes are written into the Hashtag that was passed in as soon as they are made, before
        /// any save.
        /// </summary>
        public string ImageSource
        {
            get
            {
                return Hashtag.ImageSource;
            }
            set
            {
                Hashtag.ImageSource = value;
                RaisePropertyChanged("ImageSource");
            }
        }

        public string Nombre
        {
            get
            {
                return Hashtag.Nombre;
            }
            set
            {
                Hashtag.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

        public bool IsActivo
        {
            get
            {
                return Hashtag.IsActivo;
            }
            set
            {
                Hashtag.IsActivo = value;
                RaisePropertyChanged("IsActivo");
            }
        }

        private bool _IsConectadoConLinea;
        /// <summary>
        /// Turning the switch off clears both ids, because a sub-line is not kept without its line.
        /// Turning it on copies the ids back from the current selections, but only those that are
        /// not null.
        /// </summary>
        public bool IsConectadoConLinea
        {
            get
            {
                return _IsConectadoConLinea;
            }
            set
            {
                _IsConectadoConLinea = value;
                RaisePropertyChanged("IsConectadoConLinea");
                if (_IsConectadoConLinea == false)
                {
                    Hashtag.LineaId = 0;
                    Hashtag.SubLineaId = 0;
                }
                else
                {
                    if (LineaSeleccionada != null)
                    {
                        Hashtag.LineaId = LineaSeleccionada.Id;
                    }

                    if (SubLineaSeleccionada != null)
                    {
                        Hashtag.SubLineaId = SubLineaSeleccionada.Id;
                    }
                }
            }
        }

        private List<Linea> _Lineas;
        public List<Linea> Lineas
        {
            get
            {
                return _Lineas;
            }
            set
            {
                _Lineas = value;
                RaisePropertyChanged("Lineas");
            }
        }

        private Linea _LineaSeleccionada;
        /// <summary>
        /// The getter ignores _LineaSeleccionada and finds the line whose Id equals Hashtag.LineaId
        /// by scanning Lineas. It returns null when Lineas is null or nothing matches.
        /// </summary>
        public Linea LineaSeleccionada
        {
            get
            {
                if (Lineas != null)
                {
                    foreach (Linea linea in Lineas)
                    {
                        if (linea.Id.Equals(Hashtag.LineaId))
                        {
                            return linea;
                        }
                    }
                }
                return null;
            }
            set
            {
                _LineaSeleccionada = value;
                if (value != null)
                {
                    // Choosing a different line clears SubLineaId, since the old sub-line belonged
                    // to the previous line. Choosing the same line again keeps it.
                    if (Hashtag.LineaId != _LineaSeleccionada.Id)
                    {
                        Hashtag.SubLineaId = 0;
                    }
                    Hashtag.LineaId = _LineaSeleccionada.Id;
                }
                else
                {
                    // A null selection clears only LineaId. SubLineaId and the SubLineas list stay
                    // as they were.
                    Hashtag.LineaId = 0;
                }

                RaisePropertyChanged("LineaSeleccionada");
                if (value != null && _LineaSeleccionada != null)
                {
                    // A line with Id 0 empties the sub-line list and selection and does not query
                    // the service.
                    if (_LineaSeleccionada.Id == 0)
                    {
                        SubLineas = null;
                        SubLineaSeleccionada = null;
                        return;
                    }
                    
                    ColeccionWebService coleccionWebService = new ColeccionWebService();
                    // Each selection of a non-zero line fetches that line's sub-lines again and
                    // replaces the list.
                    SubLineas = coleccionWebService.GetListSubLineas(WebService.EmpresaId, _LineaSeleccionada.Id);
                }
            }
        }

        private bool _IsConectadoConSubLinea;
        /// <summary>
        /// Off zeroes SubLineaId. On restores it from the current sub-line selection, if there is
        /// one. The change is raised only after Hashtag is updated.
        /// </summary>
        public bool IsConectadoConSubLinea
        {
            set
            {
                _IsConectadoConSubLinea = value;

                if (_IsConectadoConSubLinea == false)
                {
                    Hashtag.SubLineaId = 0;
                }
                else
                {
                    if (SubLineaSeleccionada != null)
                    {
                        Hashtag.SubLineaId = SubLineaSeleccionada.Id;
                    }
                }
                RaisePropertyChanged("IsConectadoConSubLinea");
            }
            get
            {
                return _IsConectadoConSubLinea;
            }
        }

        private List<SubLinea> _SubLineas;
        public List<SubLinea> SubLineas
        {
            get
            {
                return _SubLineas;
            }
            set
            {
                _SubLineas = value;
                RaisePropertyChanged("SubLineas");
            }
        }

        private SubLinea _SubLineaSeleccionada;
        /// <summary>
        /// The getter looks up Hashtag.SubLineaId in SubLineas, the same way the line getter works.
        /// Setting null leaves SubLineaId unchanged.
        /// </summary>
        public SubLinea SubLineaSeleccionada
        {
            get
            {
                if (SubLineas != null)
                {
                    foreach (SubLinea sublinea in SubLineas)
                    {
                        if (sublinea.Id.Equals(Hashtag.SubLineaId))
                        {
                            return sublinea;
                        }
                    }
                }
                return null;
            }
            set
            {
                _SubLineaSeleccionada = value;
                if (value != null)
                {
                    Hashtag.SubLineaId = _SubLineaSeleccionada.Id;
                }
                RaisePropertyChanged("SubLineaSeleccionada");
            }
        }

        /// <summary>
        /// Chooses the button text and whether a successful save adds the hashtag to the list or
        /// reloads it. It turns false after the first successful add, so a later save counts as an
        /// update.
        /// </summary>
        private bool IsNew { set; get; }

        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                {
                    return "Agregar nuevo hashtag";
                }
                return "Guardar cambios";
            }
        }

        /// <summary>
        /// Id 0 marks a hashtag that has never been saved. GuardarAsync stores the returned id and
        /// raises this property, so the delete button appears after the first save.
        /// </summary>
        public bool IsVisibleEliminar
        {
            get
            {
                if (Hashtag.Id != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public ICommand CommandCargarImagen
        {
            get
            {
                // Each read of the property builds a new command that wraps the async method.
                return new DelegateCommand(async () =>
                {
                    await CargarImagenAsync();
                });
            }
        }

        /// <summary>
        /// Does nothing when picking photos is not supported. The picked photo is scaled so that
        /// its longer side is at most 250. If the user cancels, the picker returns null and nothing
        /// changes. The file path becomes the preview, and its stream is turned into ImageBinario,
        /// which is sent with the hashtag.
        /// </summary>
        private async Task CargarImagenAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 250
                });

                mediaFileImagen = file;

                if (mediaFileImagen == null)
                {
                    return;
                }

                ImageSource = mediaFileImagen.Path;
                Hashtag.ImageBinario = WebService.GetBinario(mediaFileImagen.GetStream());
            }
        }

        /// <summary>
        /// Holds the last picked file. It becomes null again after a cancelled pick.
        /// </summary>
        private MediaFile mediaFileImagen;

        public ICommand CommandEliminarHashtag
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await EliminarHashtagAsync();
                });
            }
        }

        /// <summary>
        /// Deletion is a flag sent to the same save endpoint. On success, GuardarAsync removes the
        /// hashtag from the list.
        /// </summary>
        private async Task EliminarHashtagAsync()
        {
            bool isEliminar = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Confirmar eliminar", "¿Realmente desea eliminar este hashtag de portada?", "Si", "No");
            if (isEliminar)
            {
                Hashtag.IsEliminado = true;
                await GuardarAsync();
            }
        }

        public ICommand CommandGuardar
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await GuardarAsync();
                });
            }
        }

        /// <summary>
        /// is_guardado starts true and is set to false on every failure path, so only a successful
        /// save reaches the list update at the end. Each failure also resets IsEliminado, so a
        /// failed delete leaves the hashtag not marked as deleted.
        /// </summary>
        private async Task GuardarAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            bool is_guardado = true;
            try
            {
                // The request carries the session token, the company id as text and the whole
                // Hashtag serialised as JSON.
                WebService webService = new WebService("console/guardarHashtagDePortada.php");
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                webService.AddParametroJson("Hashtag", Hashtag);
                await webService.SendPostJsonAsync();
                // The spinner is hidden before the result is checked, so an error alert is not
                // shown underneath it.
                UserDialogs.Instance.HideLoading();
                if (webService.StatusCodeIs200())
                {
                    ResultadoWebService resultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);

                    if (resultadoWebService.IsOperacionExitosa == true)
                    {
                        // IdAfectado is the server's id for the record. Storing it makes the next
                        // save of a new hashtag update that record.
                        Hashtag.Id = resultadoWebService.IdAfectado;
                        RaisePropertyChanged("IsVisibleEliminar");
                        if (Hashtag.IsEliminado == true)
                        {
                            // The hashtag is removed here. Because a saved hashtag is not new, the
                            // step below then reloads the view and closes the form.
                            GestionHashtagListadoViewModel.Hashtags.Remove(Hashtag);
                        }
                    }
                    else
                    {
                        is_guardado = false;
                        Hashtag.IsEliminado = false;
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", resultadoWebService.Mensaje, "Aceptar");
                    }
                }
                else
                {
                    is_guardado = false;
                    Hashtag.IsEliminado = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                is_guardado = false;
                Hashtag.IsEliminado = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            // A new hashtag is appended by AddHashtag, and IsNew flips so the button shows the
            // edit text. An existing one triggers ReloadHashtags. Both paths redraw the list and
            // pop the form.
            if (is_guardado == true)
            {
                if (IsNew == true)
                {
                    GestionHashtagListadoViewModel.AddHashtag(Hashtag);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    GestionHashtagListadoViewModel.ReloadHashtags();
                }

                UserDialogs.Instance.HideLoading();
            }
        }

    }
}
