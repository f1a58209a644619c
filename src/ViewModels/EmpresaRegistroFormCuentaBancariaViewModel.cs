/*
 * Backs a form that creates or edits one bank account of a company, binding every field onto an
 * EmpresaCuentaBancaria object. The constructor picks create or edit from its second argument and
 * loads the country and currency lists. Choosing a country fetches that country's person types and
 * banks, so those two pickers stay empty until a country is set. Each selection getter finds the
 * list item whose Id matches the id stored on the account, so the pickers follow the model. Saving
 * posts the account only when the parent has a nonzero EmpresaId, then adds it to the parent or
 * asks the parent to reload.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using Fenroza.Views;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroFormCuentaBancariaViewModel : ViewModelBase
    {

        /// <summary>
        /// Parent list view model: its EmpresaId decides whether a save is sent, and it receives
        /// the new account or is told to reload after a successful save.
        /// </summary>
        EmpresaRegistroCuentasBancariasViewModel EmpresaRegistroCuentasBancariasViewModel;

        /// <summary>
        /// The account being edited; when the caller passes one, this is that same object, not a
        /// copy, so each field change reaches it at once, even if the save is later rejected.
        /// </summary>
        EmpresaCuentaBancaria EmpresaCuentaBancaria;

        //Propiedades Privadas
        private string _Titulo;
        private List<Pais> _Paises;
        private Pais _Pais;
        private List<TipoPersona> _TiposDePersonas;
        private TipoPersona _TipoPersonaSeleccionado;
        private List<EntidadBancaria> _EntidadesBancarias;
        private EntidadBancaria _EntidadBancariaSeleccionada;
        private List<TipoMoneda> _TiposDeMonedas;
        private TipoMoneda _TipoMonedaSeleccionada;

        /// <summary>
        /// True only for an account created here; a successful save sets it false, so the button
        /// text changes and a later tap reloads the parent instead of adding the account twice.
        /// </summary>
        private bool IsNew { get; set; }

        /// <summary>
        /// Passing null starts a blank account titled "Nueva cuenta bancaria"; passing an account
        /// edits it in place. Countries and currencies depend on no choice, so they are loaded
        /// here.
        /// </summary>
        public EmpresaRegistroFormCuentaBancariaViewModel(EmpresaRegistroCuentasBancariasViewModel EmpresaRegistroCuentasBancariasViewModel, EmpresaCuentaBancaria EmpresaCuentaBancaria = null)
        {
            this.EmpresaRegistroCuentasBancariasViewModel = EmpresaRegistroCuentasBancariasViewModel;

            if (EmpresaCuentaBancaria == null)
            {
                this.EmpresaCuentaBancaria = new EmpresaCuentaBancaria();
                Titulo = "Nueva cuenta bancaria";
                IsNew = true;
            }
            else
            {
                this.EmpresaCuentaBancaria = EmpresaCuentaBancaria;
                Titulo = "Editar cuenta bancaria";
                IsNew = false;
            }

            Paises = new ColeccionWebService().GetListPaises();
            TiposDeMonedas = new ColeccionWebService().GetListTiposDeMonedas();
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

        public List<Pais> Paises
        {
            get
            {
                return _Paises;
            }
            set
            {
                _Paises = value;
                RaisePropertyChanged("Paises");
            }
        }

        public Pais Pais
        {
            get
            {
                // Resolves the country from PaisId on each read, e.g. PaisId 0 on a new account
                // matches nothing and yields null; the loop relies on Paises having been filled by
                // the constructor.
                foreach (Pais p in Paises)
                {
                    if (p.Id.Equals(EmpresaCuentaBancaria.PaisId))
                        return p;
                }
                return null;
            }
            set
            {
                _Pais = value;

                // A null choice writes 0, which the getter then resolves to no country.
                if(value!=null)
                {
                    EmpresaCuentaBancaria.PaisId = _Pais.Id;
                }
                else
                {
                    EmpresaCuentaBancaria.PaisId = 0;
                }

                RaisePropertyChanged("Pais");

                // Clearing the country keeps the old lists; a new country replaces both but leaves
                // TipoPersonaId and EntidadBancariaId as they were, so those selections read null
                // unless the new lists hold the same ids.
                if (value != null)
                {
                    TiposDePersonas = new ColeccionWebService().GetListTiposDePersonas(_Pais.Id);
                    EntidadesBancarias = new ColeccionWebService().GetListEntidadesBancariasPorPais(_Pais.Id);
                }
            }
        }

        public List<TipoPersona> TiposDePersonas
        {
            get
            {
                return _TiposDePersonas;
            }
            set
            {
                _TiposDePersonas = value;
                RaisePropertyChanged("TiposDePersonas");
            }
        }

        public TipoPersona TipoPersonaSeleccionado
        {
            get
            {
                // The list is null until a country is chosen, so the selection reads null until
                // then.
                if (TiposDePersonas != null)
                {
                    foreach (TipoPersona p in TiposDePersonas)
                    {
                        if (p.Id.Equals(EmpresaCuentaBancaria.TipoPersonaId))
                            return p;
                    }
                }
                return null;
            }
            set
            {
                _TipoPersonaSeleccionado = value;

                // Name and prefix are copied with the id so the account carries its display text;
                // clearing resets the id to 0 and both texts to empty strings.
                if (value != null)
                {
                    EmpresaCuentaBancaria.TipoPersonaId = _TipoPersonaSeleccionado.Id;
                    EmpresaCuentaBancaria.TipoPersonaNombre = _TipoPersonaSeleccionado.Nombre;
                    EmpresaCuentaBancaria.TipoPersonaPrefijo = _TipoPersonaSeleccionado.Prefijo;
                }
                else
                {
                    EmpresaCuentaBancaria.TipoPersonaId = 0;
                    EmpresaCuentaBancaria.TipoPersonaNombre = "";
                    EmpresaCuentaBancaria.TipoPersonaPrefijo = "";
                }

                RaisePropertyChanged("TipoPersonaSeleccionado");
            }
        }

        public string Identificacion
        {
            get
            {
                return EmpresaCuentaBancaria.Identificacion;
            }
            set
            {
                EmpresaCuentaBancaria.Identificacion = value;
                RaisePropertyChanged("Identificacion");
            }
        }

        public string NombreOrRazonSocial
        {
            get
            {
                return EmpresaCuentaBancaria.NombreOrRazonSocial;
            }
            set
            {
                // Upper-cases with the current culture, e.g. "mi tienda" becomes "MI TIENDA"; null
                // or empty input is stored unchanged.
                var valor = value;

                if (!string.IsNullOrEmpty(valor))
                {
                    valor = valor.ToUpper();
                }

                EmpresaCuentaBancaria.NombreOrRazonSocial = valor;
                RaisePropertyChanged("NombreOrRazonSocial");
            }
        }

        public string NumeroDeCuenta
        {
            get
            {
                return EmpresaCuentaBancaria.NumeroDeCuenta;
            }
            set
            {
                EmpresaCuentaBancaria.NumeroDeCuenta = value;
                RaisePropertyChanged("NumeroDeCuenta");
            }
        }

        public List<EntidadBancaria> EntidadesBancarias
        {
            get
            {
                return _EntidadesBancarias;
            }
            set
            {
                _EntidadesBancarias = value;
                RaisePropertyChanged("EntidadesBancarias");
            }
        }

        public EntidadBancaria EntidadBancariaSeleccionada
        {
            get
            {
                // Same id lookup as the person type: null while no country is chosen, or when
                // EntidadBancariaId is 0 or absent from the list.
                if (EntidadesBancarias != null)
                {
                    foreach (EntidadBancaria p in EntidadesBancarias)
                    {
                        if (p.Id.Equals(EmpresaCuentaBancaria.EntidadBancariaId))
                            return p;
                    }
                }
                return null;
            }
            set
            {
                _EntidadBancariaSeleccionada = value;

                if (value != null)
                {
                    EmpresaCuentaBancaria.EntidadBancariaId = _EntidadBancariaSeleccionada.Id;
                    EmpresaCuentaBancaria.EntidadBancariaNombre = _EntidadBancariaSeleccionada.Nombre;
                }
                else
                {
                    EmpresaCuentaBancaria.EntidadBancariaId = 0;
                    EmpresaCuentaBancaria.EntidadBancariaNombre = "";
                }

                RaisePropertyChanged("EntidadBancariaSeleccionada");
            }
        }

        public List<TipoMoneda> TiposDeMonedas
        {
            get
            {
                return _TiposDeMonedas;
            }
            set
            {
                _TiposDeMonedas = value;
                RaisePropertyChanged("TiposDeMonedas");
            }
        }

        public TipoMoneda TipoMonedaSeleccionada
        {
            get
            {
                // Currencies are loaded in the constructor, so an edited account shows its saved
                // currency as soon as the form opens, provided its id is in the list.
                if (TiposDeMonedas != null)
                {
                    foreach (TipoMoneda p in TiposDeMonedas)
                    {
                        if (p.Id.Equals(EmpresaCuentaBancaria.TipoDeMonedaId))
                            return p;
                    }
                }
                return null;
            }
            set
            {
                _TipoMonedaSeleccionada = value;

                if (value != null)
                {
                    EmpresaCuentaBancaria.TipoDeMonedaId = _TipoMonedaSeleccionada.Id;
                    EmpresaCuentaBancaria.TipoDeMonedaNombre = _TipoMonedaSeleccionada.Nombre;
                }
                else
                {
                    EmpresaCuentaBancaria.TipoDeMonedaId = 0;
                    EmpresaCuentaBancaria.TipoDeMonedaNombre = "";
                }

                RaisePropertyChanged("TipoMonedaSeleccionada");
            }
        }

        public bool IsActivo
        {
            get
            {
                return EmpresaCuentaBancaria.IsActivo;
            }
            set
            {
                EmpresaCuentaBancaria.IsActivo = value;
                RaisePropertyChanged("IsActivo");
            }
        }

        public bool IsPagoMovil
        {
            get
            {
                return EmpresaCuentaBancaria.IsPagoMovil;
            }
            set
            {
                EmpresaCuentaBancaria.IsPagoMovil = value;
                RaisePropertyChanged("IsPagoMovil");
            }
        }

        /// <summary>
        /// Stored as typed whether or not IsPagoMovil is set; nothing here links the two.
        /// </summary>
        public string NumeroTelefonoPagoMovil
        {
            get
            {
                return EmpresaCuentaBancaria.NumeroTelefonoPagoMovil;
            }
            set
            {
                EmpresaCuentaBancaria.NumeroTelefonoPagoMovil = value;
                RaisePropertyChanged("NumeroTelefonoPagoMovil");
            }
        }

        /// <summary>
        /// Computed from IsNew, so the view only sees a change when the save method raises it.
        /// </summary>
        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                    return "Agregar nueva cuenta";
                return "Guardar cambios";
            }
        }

        public ICommand CommandGuardarCuentaBancaria
        {
            get
            {
                return new DelegateCommand(async () => await GuardarCuentaBancariaAsync());
            }
        }

        /// <summary>
        /// Example: EmpresaId 0 sends nothing and the account is only added to the parent;
        /// EmpresaId 7 with a successful reply carrying IdAfectado 15 stores 15 on the account,
        /// adds it and sets IsNew false, so the next tap posts again with that id and reloads the
        /// parent.
        /// </summary>
        async Task GuardarCuentaBancariaAsync()
        {
            // Hidden after the reply, in the catch block, or at the end on success; with EmpresaId
            // 0 only the final hide runs.
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            bool is_guardado = true;

            if (EmpresaRegistroCuentasBancariasViewModel.EmpresaId != 0)
            {
                try
                {
                    WebService WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro = new WebService("fenroza/guardarRegistroDeCuentaBancaria.php");
                    // Sends the whole account with the company id and the session token from
                    // UserSesion.userSesion, which must already be set.
                    WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro.AddParametroJson("CuentaBancaria", EmpresaCuentaBancaria);
                    WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro.AddParametroJson("EmpresaId", EmpresaRegistroCuentasBancariasViewModel.EmpresaId);
                    WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    await WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro.SendPostJsonAsync();

                    //Ocultando el loading
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    // Only a 200 reply is parsed; any other status shows a generic message, and a
                    // 200 whose result reports failure shows the server's own Mensaje.
                    if (WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro.StatusCodeIs200())
                    {
                        ResultadoWebService ResultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(WebServiceEnviarDatosDeCuentaBancariaEmpresaRegistro.GetHttpRespuesta().Content);
                        if (ResultadoWebService.IsOperacionExitosa)
                        {
                            // Keeps the server's id so later saves of this object carry it.
                            EmpresaCuentaBancaria.EmpresaCuentaBancariaId = ResultadoWebService.IdAfectado;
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

                    // Any exception from building, sending or parsing ends here with the same
                    // generic message as a non-200 status.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    is_guardado = false;
                    await App.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");


                }
            }

            // False only after a message was shown; the parent is then left untouched and IsNew
            // keeps its value.
            if (is_guardado)
            {
                if (IsNew)
                {
                    // An edited account came from the caller, so only a new one is handed to the
                    // parent.
                    EmpresaRegistroCuentasBancariasViewModel.AddCuentaBancaria(EmpresaCuentaBancaria);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    EmpresaRegistroCuentasBancariasViewModel.ReloadCuentasBancarias();
                }

                // Needed for the EmpresaId 0 path, where no earlier hide ran.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            }


        }
    }
}
