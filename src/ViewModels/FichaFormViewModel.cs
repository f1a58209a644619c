/*
 * Edits one ficha, new or existing, in a form. Text and flag properties write straight to the
 * Ficha object, while the line and sub-line pickers resolve their selection from Ficha.LineaId and
 * Ficha.SubLineaId and reload the sub-line list when the line changes. Photos live in
 * Ficha.FotosDeLaFicha, with PosicionFotoSeleccionada as the index of the selected one; adding,
 * replacing, removing and moving photos change that list and call IViewModel.ReloadVista so the
 * view redraws. Saving posts the whole Ficha to "console/guardarFicha.php" and, on success, either
 * adds it to the parent FichasViewModel or asks the parent to reload.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Lib.Interfaces;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;


namespace Fenroza.ViewModels
{
    public class FichaFormViewModel : ViewModelBase
    {
        private FichasViewModel FichasViewModel;
        private Ficha Ficha;
        private IViewModel IViewModel;
        /// <summary>
        /// True until the first successful save. It chooses the save button text and decides
        /// whether a save adds the ficha to the parent or reloads the parent's list.
        /// </summary>
        private bool IsNew { get; set; }

        private int _PosicionFotoSeleccionada;
        private string _Titulo;
        private List<Linea> _Lineas;
        private Linea _LineaSeleccionada;
        private List<SubLinea> _SubLineas;
        private SubLinea _SubLineaSeleccionada;

        /// <summary>
        /// Holds the last picked file; each pick overwrites it before its path and bytes are put
        /// into a FichaFoto.
        /// </summary>
        MediaFile mediaFileFoto;

        /// <summary>
        /// A null Ficha starts create mode on a new Ficha. The line list is fetched here with
        /// GetListLineas for the parent's EmpresaId.
        /// </summary>
        public FichaFormViewModel(IViewModel IViewModel, FichasViewModel FichasViewModel, Ficha Ficha = null)
        {
            this.FichasViewModel = FichasViewModel;
            this.IViewModel = IViewModel;
            if (Ficha == null)
            {
                this.Ficha = new Ficha();
                Titulo = "Nueva ficha";
                IsNew = true;
            }
            else { 
                this.Ficha = Ficha;
                Titulo = "Editar ficha";
                IsNew = false;
            }

            Lineas = new ColeccionWebService().GetListLineas(FichasViewModel.EmpresaId);
        }

        /// <summary>
        /// The photo list is the Ficha's own, so adding, removing, reordering or flagging photos
        /// changes what GuardarFichaAsync sends.
        /// </summary>
        public List<FichaFoto> FotosDeLaFicha
        {
            get { return Ficha.FotosDeLaFicha; }
            set 
            {
                Ficha.FotosDeLaFicha = value;
                RaisePropertyChanged("FotosDeLaFicha");
            }
        }

        public int PosicionFotoSeleccionada
        {
            get { return _PosicionFotoSeleccionada; }
            set
            {
                _PosicionFotoSeleccionada = value;
                RaisePropertyChanged("PosicionFotoSeleccionada");
                // TextButtonEliminar and IsEnableActualizar both depend on FotoSeleccionada, so
                // they are raised again whenever the index moves.
                RaisePropertyChanged("TextButtonEliminar");
                RaisePropertyChanged("IsEnableActualizar");
            }
        }

        /// <summary>
        /// Replacing is allowed only for a selected photo that is not marked for deletion.
        /// </summary>
        public bool IsEnableActualizar
        {
            get {
                if (FotoSeleccionada != null && !FotoSeleccionada.IsEliminar)
                {
                    return true;
                }
                return false; 
            }
        }

        public FichaFoto FotoSeleccionada
        {
            get {
                try
                {
                    // A negative index gives null. An index past the end, or a null list, throws,
                    // and the catch turns that into null as well, e.g. index 3 with two photos.
                    return PosicionFotoSeleccionada > -1 ? FotosDeLaFicha[PosicionFotoSeleccionada] : null;
                }
                catch (Exception) 
                {
                    return null;
                }
            }
        }

        public string Titulo
        {
            get { return _Titulo; }
            set
            {
                _Titulo = value;
                RaisePropertyChanged("Titulo");
            }
        }

        public string Codigo
        {
            get { return Ficha.Codigo; }
            set
            {
                Ficha.Codigo = value;
                RaisePropertyChanged("Codigo");
            }
        }

        public string Nombre
        {
            get { return Ficha.Nombre; }
            set
            {
                Ficha.Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

        public string Descripcion
        {
            get { return Ficha.Descripcion; }
            set
            {
                Ficha.Descripcion = value;
                RaisePropertyChanged("Descripcion");
            }
        }

        public string SourceFoto
        {
            get { return Ficha.SourceFoto; }
            set
            {
                Ficha.SourceFoto = value;
                RaisePropertyChanged("SourceFoto");
            }
        }

        public List<Linea> Lineas
        {
            get { return _Lineas; }
            set
            {
                _Lineas = value;
                RaisePropertyChanged("Lineas");
            }
        }

        /// <summary>
        /// The getter does not read _LineaSeleccionada; it returns the entry whose Id equals
        /// Ficha.LineaId, or null when the list is null or nothing matches.
        /// </summary>
        public Linea LineaSeleccionada
        {
            get 
            {
                if (Lineas != null)
                {
                    foreach (Linea linea in Lineas)
                    {
                        if (linea.Id.Equals(Ficha.LineaId))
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
                    // Another line drops the sub-line, which belongs to the previous line.
                    if (Ficha.LineaId != _LineaSeleccionada.Id)
                    {
                        Ficha.SubLineaId = 0;
                    }
                    // Written only after the comparison above, which needs the old id.
                    Ficha.LineaId = _LineaSeleccionada.Id;
                }
                RaisePropertyChanged("LineaSeleccionada");

                if (value != null && _LineaSeleccionada != null)
                {
                    // Line Id 0 empties the sub-line list; any other Id fetches that line's
                    // sub-lines for the parent's company.
                    if (_LineaSeleccionada.Id==0)
                    {
                        // SubLineaSeleccionada is set to null after the list is cleared; its
                        // setter ignores null, so Ficha.SubLineaId is reset above.
                        SubLineas = null;
                        SubLineaSeleccionada = null;
                    } else 
                    {
                        SubLineas = new ColeccionWebService().GetListSubLineas(FichasViewModel.EmpresaId, _LineaSeleccionada.Id);
                    }
                }
            }
        }

        public List<SubLinea> SubLineas
        {
            get { return _SubLineas; }
            set
            {
                _SubLineas = value;
                RaisePropertyChanged("SubLineas");
            }
        }

        /// <summary>
        /// Same lookup as LineaSeleccionada, using Ficha.SubLineaId; assigning null keeps the
        /// stored id.
        /// </summary>
        public SubLinea SubLineaSeleccionada
        {
            get
            {
                if (SubLineas != null)
                {
                    foreach (SubLinea subLinea in SubLineas)
                    {
                        if (subLinea.Id.Equals(Ficha.SubLineaId))
                        {
                            return subLinea;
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
                    Ficha.SubLineaId = _SubLineaSeleccionada.Id;
                }
                RaisePropertyChanged("SubLineaSeleccionada");
            }
        }

        public string Generico
        {
            get { return Ficha.Generico; }
            set
            {
                Ficha.Generico = value;
                RaisePropertyChanged("Generico");
            }
        }

        public string Codbarra
        {
            get { return Ficha.Codbarra; }
            set
            {
                Ficha.Codbarra = value;
                RaisePropertyChanged("Codbarra");
            }
        }

        public string Requisitos
        {
            get { return Ficha.Requisitos; }
            set
            {
                Ficha.Requisitos = value;
                RaisePropertyChanged("Requisitos");
            }
        }

        public bool IsActivo
        {
            get { return Ficha.IsActivo; }
            set
            {
                Ficha.IsActivo = value;
                RaisePropertyChanged("IsActivo");
            }
        }

        /// <summary>
        /// The label follows IsNew: "Agregar nueva ficha" before the first successful save and
        /// "Guardar cambios" after it.
        /// </summary>
        public string TextButtonGuardar
        {
            get {
                if (IsNew)
                {
                    return "Agregar nueva ficha";
                }
                return "Guardar cambios";
            }
        }

        /// <summary>
        /// Shows "Restaurar" while the selected photo is flagged for deletion, because a second
        /// press in EliminarFotoAsync toggles that flag back.
        /// </summary>
        public string TextButtonEliminar
        {
            get
            {
                if (FotoSeleccionada != null && FotoSeleccionada.IsEliminar)
                {
                    return "Restaurar";
                }

                return "Eliminar";
            }
        }

        public string IconAwesomeLeft { get { return "\uf060"; } }
        public string IconAwesomeRight { get { return "\uf061"; } }

        public ICommand CommandCargarFoto => new DelegateCommand(async () => await CargarFotoAsync());
        /// <summary>
        /// Does nothing when photo picking is unsupported or when the user cancels, which leaves
        /// mediaFileFoto null.
        /// </summary>
        private async Task CargarFotoAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported) {
                // The picker scales the image so that neither side exceeds 600 pixels.
                mediaFileFoto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions {
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 600
                });

                if (mediaFileFoto == null)
                {
                    return;
                }

                // SourceFoto keeps the local path for display and FotoBinario keeps the bytes read
                // from the file stream. NameFotoActual stays unset, which EliminarFotoAsync treats
                // as a photo it may remove outright.
                FichaFoto fichaFoto = new FichaFoto
                {
                    SourceFoto = mediaFileFoto.Path,
                    FotoBinario = WebService.GetBinario(mediaFileFoto.GetStream())
                };

                FotosDeLaFicha.Add(fichaFoto);
                // List.Add raises no change event, so the property is raised by hand and the view
                // is reloaded.
                RaisePropertyChanged("FotosDeLaFicha");
                IViewModel.ReloadVista();

                // The new photo becomes the selection: with two photos already present, the count
                // becomes 3 and the index 2.
                PosicionFotoSeleccionada = FotosDeLaFicha.Count - 1;
            }
        }

        public ICommand CommandActualizarFoto => new DelegateCommand(async () => await ActualizarFotoAsync());
        /// <summary>
        /// Replaces the selected photo's path and bytes in place; its position and other fields
        /// stay as they were.
        /// </summary>
        private async Task ActualizarFotoAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported && FotoSeleccionada != null)
            {
                mediaFileFoto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 600
                });

                if (mediaFileFoto == null)
                {
                    return;
                }
                FotoSeleccionada.SourceFoto = mediaFileFoto.Path;
                FotoSeleccionada.FotoBinario = WebService.GetBinario(mediaFileFoto.GetStream());

                IViewModel.ReloadVista();
            }
        }

        public ICommand CommandEliminarFoto => new DelegateCommand(async () => await EliminarFotoAsync());
        private async Task EliminarFotoAsync()
        {
            if (CrossMedia.Current.IsPickPhotoSupported && FotoSeleccionada != null)
            {
                // A photo with no NameFotoActual is taken out of the list. One with a name is only
                // flagged, so a second press clears the flag again, and the flag travels with the
                // Ficha on save.
                if (string.IsNullOrEmpty(FotoSeleccionada.NameFotoActual))
                {
                    FichaFoto fichaFoto = FotoSeleccionada;
                    // The index is stepped back before removal. Removing the photo at index 2
                    // leaves index 1 selected, while removing at index 0 keeps index 0, which then
                    // points at the next photo, or gives null once the list is empty.
                    if (PosicionFotoSeleccionada > 0)
                    {
                        PosicionFotoSeleccionada = PosicionFotoSeleccionada - 1;
                    }
                    // Removal uses the photo captured before the index moved, since
                    // FotoSeleccionada follows the index.
                    FotosDeLaFicha.Remove(fichaFoto);
                    IViewModel.ReloadVista();
                } else {
                    FotoSeleccionada.IsEliminar = !FotoSeleccionada.IsEliminar;
                }
                RaisePropertyChanged("TextButtonEliminar");
                RaisePropertyChanged("IsEnableActualizar");
            }
        }

        public ICommand CommandDezplazarFotoIzquierda => new DelegateCommand(async () => await DezplazarFotoIzquierdaAsync());
        private async Task DezplazarFotoIzquierdaAsync()
        {
            // Swaps the selected photo with the one before it and moves the selection with it,
            // e.g. [A,B,C] at index 2 becomes [A,C,B] at index 1. Index 0 does nothing.
            if (FotoSeleccionada != null && PosicionFotoSeleccionada!=0)
            {
                try
                {
                    FichaFoto fotoSeleccionada = FotoSeleccionada;
                    FotosDeLaFicha[PosicionFotoSeleccionada] = FotosDeLaFicha[PosicionFotoSeleccionada - 1];
                    FotosDeLaFicha[PosicionFotoSeleccionada - 1] = fotoSeleccionada;
                    IViewModel.ReloadVista();

                    PosicionFotoSeleccionada = PosicionFotoSeleccionada - 1;
                }
                catch (Exception) { }
            }
        }

        public ICommand CommandDezplazarFotoDerecha => new DelegateCommand(async () => await DezplazarFotoDerechaAsync());
        private async Task DezplazarFotoDerechaAsync()
        {
            // Mirror of the left move; the last index does nothing because there is no next photo.
            if (FotoSeleccionada != null && PosicionFotoSeleccionada < FotosDeLaFicha.Count-1)
            {
                try
                {
                    FichaFoto fotoSeleccionada = FotoSeleccionada;
                    FotosDeLaFicha[PosicionFotoSeleccionada] = FotosDeLaFicha[PosicionFotoSeleccionada + 1];
                    FotosDeLaFicha[PosicionFotoSeleccionada + 1] = fotoSeleccionada;
                    IViewModel.ReloadVista();

                    PosicionFotoSeleccionada = PosicionFotoSeleccionada + 1;
                }
                catch (Exception) { }
            }
        }

        public ICommand CommandGuardarFicha => new DelegateCommand(async () => await GuardarFichaAsync());
        /// <summary>
        /// Sends the whole Ficha, photo list included, together with the parent's EmpresaId and the
        /// session token. is_guardado starts true, and each failure path clears it after showing an
        /// alert.
        /// </summary>
        private async Task GuardarFichaAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            bool is_guardado = true;
            try
            {
                WebService WebService = new WebService("console/guardarFicha.php");
                WebService.AddParametroJson("Ficha", Ficha);
                WebService.AddParametroJson("EmpresaId", FichasViewModel.EmpresaId);
                WebService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                await WebService.SendPostJsonAsync();

                // The loading indicator is closed here, before any alert on the paths below.
                UserDialogs.Instance.HideLoading();
                if (WebService.StatusCodeIs200())
                {
                    ResultadoWebService resultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(WebService.GetHttpRespuesta().Content);
                    // On success the server's IdAfectado becomes the ficha's Id, so the object
                    // handed to the parent carries it.
                    if (resultadoWebService.IsOperacionExitosa)
                    {
                        Ficha.Id = resultadoWebService.IdAfectado;
                        Ficha.EmpresaId = FichasViewModel.EmpresaId;
                    } else
                    {
                        is_guardado = false;
                        // A refused operation shows the server's own Mensaje; a non-200 reply or
                        // an exception shows the generic message instead.
                        await Application.Current.MainPage.DisplayAlert("Disculpa", resultadoWebService.Mensaje, "Aceptar");
                    }
                } else
                {
                    is_guardado = false;
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception) {
                UserDialogs.Instance.HideLoading();
                is_guardado = false;
                await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            // Only a successful save reaches the parent. A new ficha is added to the parent's list
            // and the form switches to edit mode, while an existing one makes the parent reload.
            if (is_guardado)
            {
                if (IsNew)
                {
                    FichasViewModel.AddFicha(Ficha);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else {
                    FichasViewModel.ReloadFichas();
                }
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
