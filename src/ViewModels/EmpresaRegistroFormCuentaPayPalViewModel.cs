/*
 * Backs a form that creates or edits one PayPal or Zelle account of a company, binding each field
 * onto an EmpresaCuentaPayPal object that, when editing, is the caller's own instance. The
 * constructor picks create or edit from whether an account was passed and loads the currency list,
 * from which the currency selection is resolved by id. Setting either of IsPayPal or IsZelle to
 * true clears the other. Saving posts the account only when the parent has a nonzero EmpresaId; on
 * success a new account is added to the parent, while an edited one makes the parent reload.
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
    public class EmpresaRegistroFormCuentaPayPalViewModel : ViewModelBase
    {

        EmpresaRegistroCuentasPayPalViewModel EmpresaRegistroCuentasPayPalViewModel;

        /// <summary>
        /// Same object the caller passed when editing, so field changes reach it before any save.
        /// </summary>
        EmpresaCuentaPayPal EmpresaCuentaPayPal;

        //Propiedades Privadas
        private string _Titulo;
        private List<TipoMoneda> _TiposDeMonedas;
        private TipoMoneda _TipoMonedaSeleccionada;

        /// <summary>
        /// Set false after the first successful save, which moves later saves onto the reload path
        /// and changes the button text.
        /// </summary>
        private bool IsNew { get; set; }

        /// <summary>
        /// Null starts a blank account titled "Nueva cuenta PayPal/Zelle"; the currency list is
        /// fetched here because nothing else loads it.
        /// </summary>
        public EmpresaRegistroFormCuentaPayPalViewModel(EmpresaRegistroCuentasPayPalViewModel EmpresaRegistroCuentasPayPalViewModel, EmpresaCuentaPayPal EmpresaCuentaPayPal = null)
        {
            this.EmpresaRegistroCuentasPayPalViewModel = EmpresaRegistroCuentasPayPalViewModel;

            if (EmpresaCuentaPayPal == null)
            {
                this.EmpresaCuentaPayPal = new EmpresaCuentaPayPal();
                Titulo = "Nueva cuenta PayPal/Zelle";
                IsNew = true;
            }
            else
            {
                this.EmpresaCuentaPayPal = EmpresaCuentaPayPal;
                Titulo = "Editar cuenta PayPal/Zelle";
                IsNew = false;
            }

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

        public bool IsPayPal
        {
            get
            {
                return EmpresaCuentaPayPal.IsPayPal;
            }
            set
            {
                // Example: with IsZelle true, setting IsPayPal true clears IsZelle and raises its
                // change; setting IsPayPal false leaves IsZelle alone, so both flags can end up
                // false.
                EmpresaCuentaPayPal.IsPayPal = value;
                RaisePropertyChanged("IsPayPal");
                if (EmpresaCuentaPayPal.IsPayPal && EmpresaCuentaPayPal.IsZelle)
                {
                    EmpresaCuentaPayPal.IsZelle = false;
                    RaisePropertyChanged("IsZelle");
                }
            }
        }

        public bool IsZelle
        {
            get
            {
                return EmpresaCuentaPayPal.IsZelle;
            }
            // Turning Zelle on clears PayPal and raises it; turning it off leaves PayPal as it is.
            // Because of that, the check below never finds both flags true.
            set
            {
                EmpresaCuentaPayPal.IsZelle = value;
                RaisePropertyChanged("IsZelle");
                EmpresaCuentaPayPal.IsPayPal &= !value;
                // Raised even when Zelle was turned off and PayPal kept its value.
                RaisePropertyChanged("IsPayPal");
                if (EmpresaCuentaPayPal.IsZelle && EmpresaCuentaPayPal.IsPayPal)
                {
                    EmpresaCuentaPayPal.IsPayPal = false;
                    RaisePropertyChanged("IsPayPal");
                }
            }
        }

        public string Email
        {
            get
            {
                return EmpresaCuentaPayPal.Email;
            }
            set
            {
                // Stored exactly as typed; no format check or case change happens here.
                EmpresaCuentaPayPal.Email = value;
                RaisePropertyChanged("Email");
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
                // Null until the currency list is set; otherwise the currency whose Id equals
                // TipoDeMonedaId, or null when none matches, as with 0 on a new account.
                if (TiposDeMonedas != null)
                {
                    foreach (TipoMoneda p in TiposDeMonedas)
                    {
                        if (p.Id.Equals(EmpresaCuentaPayPal.TipoDeMonedaId))
                            return p;
                    }
                }
                return null;
            }
            set
            {
                _TipoMonedaSeleccionada = value;

                // Copies the currency name with its id; clearing writes 0 and an empty name.
                if (value != null)
                {
                    EmpresaCuentaPayPal.TipoDeMonedaId = _TipoMonedaSeleccionada.Id;
                    EmpresaCuentaPayPal.TipoDeMonedaNombre = _TipoMonedaSeleccionada.Nombre;
                }
                else
                {
                    EmpresaCuentaPayPal.TipoDeMonedaId = 0;
                    EmpresaCuentaPayPal.TipoDeMonedaNombre = "";
                }

                RaisePropertyChanged("TipoMonedaSeleccionada");
            }
        }

        public bool IsActivo
        {
            get
            {
                return EmpresaCuentaPayPal.IsActivo;
            }
            set
            {
                EmpresaCuentaPayPal.IsActivo = value;
                RaisePropertyChanged("IsActivo");
            }
        }


        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                    return "Agregar nueva cuenta";
                return "Guardar cambios";
            }
        }

        public ICommand CommandGuardarCuentaPayPal
        {
            get
            {
                return new DelegateCommand(async () => await GuardarCuentaPayPalAsync());
            }
        }

        /// <summary>
        /// Example: EmpresaId 7 and a successful reply with IdAfectado 15 give the account
        /// EmpresaId 7 and Id 15 before it is added to the parent; EmpresaId 0 sends nothing and
        /// adds the account with its ids unchanged.
        /// </summary>
        async Task GuardarCuentaPayPalAsync()
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Por favor, espere...!");

            bool is_guardado = true;

            if (EmpresaRegistroCuentasPayPalViewModel.EmpresaId != 0)
            {
                try
                {
                    WebService WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro = new WebService("fenroza/guardarRegistroDeCuentaPayPal.php");
                    // Sends the whole account with the company id and the session token, which
                    // must already be set.
                    WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro.AddParametroJson("CuentaPayPal", EmpresaCuentaPayPal);
                    WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro.AddParametroJson("EmpresaId", EmpresaRegistroCuentasPayPalViewModel.EmpresaId);
                    WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    await WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro.SendPostJsonAsync();

                    //Ocultando el loading
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    // Non-200 replies show a generic message; a 200 reporting failure shows the
                    // server's Mensaje.
                    if (WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro.StatusCodeIs200())
                    {
                        ResultadoWebService ResultadoWebService = JsonConvert.DeserializeObject<ResultadoWebService>(WebServiceEnviarDatosDeCuentaPayPalEmpresaRegistro.GetHttpRespuesta().Content);
                        if (ResultadoWebService.IsOperacionExitosa)
                        {
                            // Besides the returned id, the company id is written onto the account
                            // here.
                            EmpresaCuentaPayPal.EmpresaId = EmpresaRegistroCuentasPayPalViewModel.EmpresaId;
                            EmpresaCuentaPayPal.Id = ResultadoWebService.IdAfectado;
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

                    // Any exception from the request or parsing lands here with the generic
                    // message.
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                    is_guardado = false;
                    await App.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");


                }
            }

            if (is_guardado)
            {
                if (IsNew)
                {
                    // Only new accounts are added; IsNew then turns false so a repeat save reloads
                    // the parent instead.
                    EmpresaRegistroCuentasPayPalViewModel.AddCuentaPayPal(EmpresaCuentaPayPal);
                    IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    EmpresaRegistroCuentasPayPalViewModel.ReloadCuentasPayPal();
                }

                // Covers the EmpresaId 0 path, where the dialog was not yet hidden.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            }


        }
    }
}
