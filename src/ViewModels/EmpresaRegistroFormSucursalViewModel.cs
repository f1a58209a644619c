/*
 * Backs the form for adding or editing one branch (Sucursal) of a company group. Most properties
 * write straight through to the edited Sucursal and raise a change notification. The country,
 * state and locality pickers form a cascade: choosing a country loads its person types and states,
 * and choosing a state loads its localities, each fetched from ColeccionWebService. Work-schedule
 * blocks are built from the day, hour and minute fields and stored in
 * Sucursal.BloquesHorarioDeTrabajo, and the page is redrawn through IViewModel.ReloadVista after
 * each change to that list. A picked photo is kept as a path and as bytes, and saving posts the
 * whole Sucursal with the parent's EmpresaId and EmpresaGrupoId before handing it back to the
 * parent.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Fenroza.Lib.Interfaces;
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
    public class EmpresaRegistroFormSucursalViewModel : ViewModelBase
    {
        /// <summary>
        /// The hosting page; it supplies Navigation and is asked to redraw when the schedule list
        /// changes.
        /// </summary>
        private IViewModel IViewModel;
        /// <summary>
        /// True until the first successful save of a new branch; it selects the button text and
        /// whether saving adds to the parent or reloads it.
        /// </summary>
        private bool IsNew { get; set; }
        private EmpresaRegistroSucursalesViewModel EmpresaRegistroSucursalesViewModel;
        /// <summary>
        /// The branch being edited; a passed-in instance is modified in place, not copied.
        /// </summary>
        private Sucursal Sucursal;
        #region attributes
        private string _Titulo;

        private List<TipoPersona> _TiposDePersonas;
        private TipoPersona _TipoPersonaSeleccionado;

        private List<Pais> _Paises;
        private Pais _Pais;
        private List<PaisEstado> _PaisEstados;
        private PaisEstado _PaisEstadoSeleccionado;
        private List<PaisEstadoLocalidad> _PaisEstadoLocalidades;
        private PaisEstadoLocalidad _PaisEstadoLocalidadSeleccionada;

        private List<DiaDeLaSemana> _DiasDeLaSemana;
        private DiaDeLaSemana _DiaDeLaSemanaSeleccionado;
        /// <summary>
        /// Hour and minute fields of the schedule block being composed; they are read only when a
        /// block is added.
        /// </summary>
        private int _BloqueHoraInicio;
        private int _BloqueMinutosInicio;
        private int _BloqueHoraFinal;
        private int _BloqueMinutosFinal;
        #endregion

        public EmpresaRegistroFormSucursalViewModel(IViewModel IViewModel, EmpresaRegistroSucursalesViewModel EmpresaRegistroSucursalesViewModel, Sucursal Sucursal = null)
        {
            this.IViewModel = IViewModel;
            Navigation = IViewModel.GetNavigation();
            this.EmpresaRegistroSucursalesViewModel = EmpresaRegistroSucursalesViewModel;
            if (Sucursal == null)
            {
                this.Sucursal = new Sucursal();
                this.Titulo = "Nueva sucursal";
                this.IsNew = true;
            }
            else
            {
                this.Sucursal = Sucursal;
                this.Titulo = "Editar sucursal";
                this.IsNew = false;
            }

            // Only countries and weekdays are loaded up front; person types, states and localities
            // stay null until a country is set through the Pais setter.
            Paises = new ColeccionWebService().GetListPaises();
            DiasDeLaSemana = DiasDeLaSemanaLista.Listado();
        }

        public string Titulo
        {
            get { return _Titulo; }
            set { _Titulo = value; RaisePropertyChanged("Titulo"); }
        }

        #region tipoPersona

        public List<TipoPersona> TiposDePersonas { get => _TiposDePersonas; set { _TiposDePersonas = value; RaisePropertyChanged("TiposDePersonas"); } }

        public TipoPersona TipoPersonaSeleccionado
        {
            // Matches the list against Sucursal.TipoPersonaId, so a stored type shows as selected
            // once its country's list has loaded; before that it returns null.
            get
            {
                if (TiposDePersonas != null)
                {
                    foreach (TipoPersona item in TiposDePersonas)
                    {
                        if (item.Id.Equals(Sucursal.TipoPersonaId))
                            return item;
                    }
                }
                return null;
            }
            set
            {
                _TipoPersonaSeleccionado = value;
                // A null selection leaves the stored TipoPersonaId unchanged.
                if (value != null)
                {
                    Sucursal.TipoPersonaId = _TipoPersonaSeleccionado.Id;
                }

                RaisePropertyChanged("TipoPersonaSeleccionado");
            }
        }
        #endregion

        #region general
        public string Identificacion { get => Sucursal.Identificacion; set { Sucursal.Identificacion = value; RaisePropertyChanged("Identificacion"); } }
        public string NombreComercial { get => Sucursal.NombreComercial; set { Sucursal.NombreComercial = value; RaisePropertyChanged("NombreComercial"); } }
        public string NombreOrRazonSocial { get => Sucursal.NombreOrRazonSocial; set { Sucursal.NombreOrRazonSocial = value; RaisePropertyChanged("NombreOrRazonSocial"); } }
        #endregion

        #region Bloques horario de trabajo
        internal void EliminarBloqueDeTrabajo(SucursalHorarioDeTrabajo sucursalHorarioDeTrabajo)
        {
            Sucursal.BloquesHorarioDeTrabajo.Remove(sucursalHorarioDeTrabajo);

            // The page is redrawn because the plain list raises no change event of its own.
            IViewModel.ReloadVista();
        }
        #endregion

        #region direccions
        public string DireccionComercial { get => Sucursal.DireccionComercial; set { Sucursal.DireccionComercial = value; RaisePropertyChanged("DireccionComercial"); } }
        public string DireccionFiscal { get => Sucursal.DireccionFiscal; set { Sucursal.DireccionFiscal = value; RaisePropertyChanged("DireccionFiscal"); } }
        public string SourceFotoSucursal { get => Sucursal.SourceFotoSucursal; set { Sucursal.SourceFotoSucursal = value; RaisePropertyChanged("SourceFotoSucursal"); } }
        #endregion

        #region identidad de la empresa
        /// <summary>
        /// Null or empty input is stored as "#", so this setter never leaves Color empty.
        /// </summary>
        public string Color { get => Sucursal.Color; set { if (string.IsNullOrEmpty(value)) value = "#"; Sucursal.Color = value; RaisePropertyChanged("Color"); } }
        #endregion

        #region Paises
        public List<Pais> Paises { get { return _Paises; } set { _Paises = value; RaisePropertyChanged("Paises"); } }
        public Pais Pais { get {
                // Returns the loaded country whose Id equals Sucursal.PaisId, or null when none
                // matches.
                foreach (Pais item in Paises){
                    if (item.Id.Equals(Sucursal.PaisId))
                        return item;
                }
                return null;
        } set {
                _Pais = value;
                if (value != null)
                {
                    Sucursal.PaisId = _Pais.Id;
                }
                else
                {
                    // Clearing the country resets PaisId to 0 but keeps the dependent lists and
                    // their stored ids as they were.
                    Sucursal.PaisId = 0;
                }

                RaisePropertyChanged("Pais");
                if (value != null)
                {
                    // Both dependent lists are replaced for the new country; the stored person
                    // type and state ids stay on Sucursal and show as selected again only if they
                    // appear in the new lists.
                    TiposDePersonas = new ColeccionWebService().GetListTiposDePersonas(_Pais.Id);
                    PaisEstados = new ColeccionWebService().GetListEstadosDelPais(_Pais.Id);
                }
            } }
        #endregion
        #region PaisEstados
        public List<PaisEstado> PaisEstados { get { return _PaisEstados; } set { _PaisEstados = value; RaisePropertyChanged("PaisEstados"); } }
        public PaisEstado PaisEstadoSeleccionado
        {
            get
            {
                if (PaisEstados != null)
                {
                    foreach (PaisEstado item in PaisEstados)
                    {
                        if (item.Id.Equals(Sucursal.PaisEstadoId))
                            return item;
                    }
                }
                return null;
            }
            set
            {
                _PaisEstadoSeleccionado = value;
                if (value != null)
                {
                    // A null selection keeps the stored PaisEstadoId.
                    Sucursal.PaisEstadoId = _PaisEstadoSeleccionado.Id;
                }

                RaisePropertyChanged("PaisEstadoSeleccionado");
                // Localities always reload from Sucursal.PaisEstadoId, so a null selection reloads
                // them for the previously stored state: state 7 chosen and then cleared still
                // loads the localities of state 7.
                PaisEstadoLocalidades = new ColeccionWebService().GetListLocalidadesDelEstadoDelPais(Sucursal.PaisEstadoId);
            }
        }
        #endregion
        #region PaisEstadoLocalidades
        public List<PaisEstadoLocalidad> PaisEstadoLocalidades { get { return _PaisEstadoLocalidades; } set { _PaisEstadoLocalidades = value; RaisePropertyChanged("PaisEstadoLocalidades"); } }
        public PaisEstadoLocalidad PaisEstadoLocalidadSeleccionada
        {
            get
            {
                if (PaisEstadoLocalidades != null)
                {
                    foreach (PaisEstadoLocalidad item in PaisEstadoLocalidades)
                    {
                        if (item.Id.Equals(Sucursal.PaisEstadoLocalidadId))
                            return item;
                    }
                }
                return null;
            }
            set
            {
                _PaisEstadoLocalidadSeleccionada = value;
                if (value != null)
                {
                    // A null selection keeps the stored PaisEstadoLocalidadId.
                    Sucursal.PaisEstadoLocalidadId = _PaisEstadoLocalidadSeleccionada.Id;
                }

                RaisePropertyChanged("PaisEstadoLocalidadSeleccionada");
            }
        }
        #endregion

        public string Latidud { get => Sucursal.Latidud; set { Sucursal.Latidud = value; RaisePropertyChanged("Latidud"); } }
        public string Longitud { get => Sucursal.Longitud; set { Sucursal.Longitud = value; RaisePropertyChanged("Longitud"); } }

        public string Telefono { get => Sucursal.Telefono; set { Sucursal.Telefono = value; RaisePropertyChanged("Telefono"); } }
        public string Email { get => Sucursal.Email; set { Sucursal.Email = value; RaisePropertyChanged("Email"); } }

        #region HorarioDeTrabajo
        /// <summary>
        /// Also re-announces IsVisibleBloquesHorarioDeTrabajo, which is the negation of this flag,
        /// so the block editor hides while 24-hour mode is on.
        /// </summary>
        public bool Is24Horas { get => Sucursal.Is24Horas; set { Sucursal.Is24Horas = value; RaisePropertyChanged("Is24Horas"); RaisePropertyChanged("IsVisibleBloquesHorarioDeTrabajo"); } }
        public bool IsVisibleBloquesHorarioDeTrabajo { get {
                if (!Is24Horas)
                    return true;
                return false;
            } }
        public List<DiaDeLaSemana> DiasDeLaSemana { get => _DiasDeLaSemana; set { _DiasDeLaSemana = value; RaisePropertyChanged("DiasDeLaSemana"); } }
        public DiaDeLaSemana DiaDeLaSemanaSeleccionado { get => _DiaDeLaSemanaSeleccionado;
            set
            {
                _DiaDeLaSemanaSeleccionado = value;
                RaisePropertyChanged("DiaDeLaSemanaSeleccionado");
            }
        }

        public int BloqueHoraInicio { get => _BloqueHoraInicio; set { _BloqueHoraInicio = value; RaisePropertyChanged("BloqueHoraInicio"); } }
        public int BloqueMinutosInicio { get => _BloqueMinutosInicio; set { _BloqueMinutosInicio = value; RaisePropertyChanged("BloqueMinutosInicio"); } }
        public int BloqueHoraFinal { get => _BloqueHoraFinal; set { _BloqueHoraFinal = value; RaisePropertyChanged("BloqueHoraFinal"); } }
        public int BloqueMinutosFinal { get => _BloqueMinutosFinal; set { _BloqueMinutosFinal = value; RaisePropertyChanged("BloqueMinutosFinal"); } }

        public string HorarioDeTrabajo { get => Sucursal.HorarioDeTrabajo; set { Sucursal.HorarioDeTrabajo = value; RaisePropertyChanged("HorarioDeTrabajo"); } }

        /// <summary>
        /// Exposes the branch's own list; the add and remove methods in this class change it in
        /// place and rely on ReloadVista rather than this property's notification.
        /// </summary>
        public List<SucursalHorarioDeTrabajo> BloquesHorarioDeTrabajo { get => Sucursal.BloquesHorarioDeTrabajo; set { Sucursal.BloquesHorarioDeTrabajo = value; RaisePropertyChanged("BloquesHorarioDeTrabajo"); } }
        #endregion

        #region aperturaTemporal
        public bool IsCerradaPorCualquierMotivo { get => Sucursal.IsCerradaPorCualquierMotivo; set { Sucursal.IsCerradaPorCualquierMotivo = value; RaisePropertyChanged("IsCerradaPorCualquierMotivo"); } }
        
        public string MotivoDelCierre { get => Sucursal.MotivoDelCierre; set { Sucursal.MotivoDelCierre = value; RaisePropertyChanged("MotivoDelCierre"); } }
        public bool IsActiva { get => Sucursal.IsActiva; set { Sucursal.IsActiva = value; RaisePropertyChanged("IsActiva"); } }
        #endregion

        #region commandButtons

        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                    return "Agregar nueva sucursal";

                return "Guardar cambios";
            }
        }

        /// <summary>
        /// Each read of this property builds a new command around the photo picker.
        /// </summary>
        public ICommand CommandCargarFotoSucursal => new DelegateCommand(async () => { await CargarFotoSucursalAsync(); });
        /// <summary>
        /// Set to true once a photo has been picked.
        /// </summary>
        private bool IsActualizarFotoSucursal;
        private MediaFile mediaFileFotoSucursal;
        async Task CargarFotoSucursalAsync()
        {
            // When the platform cannot pick photos the command does nothing.
            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                // The picker scales the image so that its longer side is at most 700 pixels.
                MediaFile mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 700
                });

                mediaFileFotoSucursal = mediaFile;

                // A cancelled pick returns null; the earlier SourceFotoSucursal and bytes are
                // kept, though the stored MediaFile is now null.
                if (mediaFileFotoSucursal == null)
                    return;

                SourceFotoSucursal = mediaFileFotoSucursal.Path;
                IsActualizarFotoSucursal = true;
                // The bytes go into Sucursal.FotoSucursalBinario so they travel with the Sucursal
                // in the save request.
                Sucursal.FotoSucursalBinario = WebService.GetBinario(mediaFileFotoSucursal.GetStream());
            }
        }

        public ICommand CommandAgregarBloqueDeTrabajo => new DelegateCommand(async () => { await AgregarBloqueDeTrabajoAsync(); });
        async Task AgregarBloqueDeTrabajoAsync()
        {
            // Without a selected day the command adds nothing.
            if (DiaDeLaSemanaSeleccionado != null)
            {
                // Times are joined without padding, so 9 hours and 5 minutes give "9:5" while 18
                // and 30 give "18:30"; the separate hour and minute fields keep the numbers, and
                // SucursalId is copied as it is now, which is 0 for a branch that has not been
                // saved.
                Sucursal.BloquesHorarioDeTrabajo.Add(new SucursalHorarioDeTrabajo
                {
                    SucursalId = Sucursal.SucursalId,
                    DiaNumero = DiaDeLaSemanaSeleccionado.Numero,
                    DiaNombre = DiaDeLaSemanaSeleccionado.Nombre,
                    HoraInicio = BloqueHoraInicio + ":" + BloqueMinutosInicio,
                    HoraInicioHora = BloqueHoraInicio,
                    HoraInicioMinutos = BloqueMinutosInicio,
                    HoraFinal = BloqueHoraFinal + ":" + BloqueMinutosFinal,
                    HoraFinalHora = BloqueHoraFinal,
                    HoraFinalMinutos = BloqueMinutosFinal
                });

                // The page is redrawn because the list raises no change event.
                IViewModel.ReloadVista();
            }
        }

        public ICommand CommandGuardarSucursal => new DelegateCommand(async () => { await GuardarSucursalAsync(); });
        async Task GuardarSucursalAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            bool is_guardado = true;
            // With EmpresaId 0 no request is sent and is_guardado stays true, so the branch is
            // only handed to the parent in memory.
            if (EmpresaRegistroSucursalesViewModel.EmpresaId != 0)
            {
                try
                {
                    WebService webService = new WebService("fenroza/guardarRegistroDeSucursal.php");
                    webService.AddParametroJson("Sucursal", Sucursal);

                    webService.AddParametroJson("EmpresaId", EmpresaRegistroSucursalesViewModel.EmpresaId);
                    // Both ids come from the parent view model and are sent next to the serialized
                    // Sucursal.
                    webService.AddParametroJson("EmpresaGrupoId", EmpresaRegistroSucursalesViewModel.EmpresaGrupoId);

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
                            // The returned IdAfectado becomes SucursalId, so a later save from
                            // this form carries the id; schedule blocks added earlier keep the
                            // SucursalId they were built with.
                            Sucursal.SucursalId = respuestaDelServicio.IdAfectado;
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
                    EmpresaRegistroSucursalesViewModel.AddSucursal(Sucursal);
                    // Cleared after adding so that a second save reloads the parent instead of
                    // adding the branch again; the button label is re-announced to switch to its
                    // edit text.
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    EmpresaRegistroSucursalesViewModel.ReloadSucursales();
                }

                UserDialogs.Instance.HideLoading();
            }
        }
        #endregion
    }
}
