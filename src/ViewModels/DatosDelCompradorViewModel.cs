/*
 * Backs a form for the buyer's order details. The constructor takes an earlier DatosDelComprador,
 * which may be null, for prefilling. CargarDatos loads the person-type and gender lists, then
 * selects the entries whose ids match that earlier record and copies its text fields.
 * CommandAceptar validates the required fields, closes the popup and passes a freshly built
 * DatosDelComprador to the IDatosDelComprador callback. CommandCancelar closes the popup and
 * notifies the same callback. The constructor sets that callback to null, so setIDatosDelComprador
 * must be called before either command runs.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;

using Fenroza.ViewModels.Lib;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.Interfaces;
using System.Collections.Generic;

namespace Fenroza.ViewModels
{
    public class DatosDelCompradorViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until CargarDatos finds a matching id or the user picks a type; ValidarDatos
        /// rejects the form while it is null.
        /// </summary>
        private TipoPersona _TipoPersonaSeleccionado;
        private List<TipoPersona> _TiposDePersonas;
        private string _Identificacion;
        private string _DireccionDeEnvioCompra;
        private string _PuntoDeReferencia;
        private string _Observacion;
        private string _NombreOrRazonSocial;
        private string _DireccionFiscal;
        private TipoGenero _TipoGeneroSeleccionado;
        private List<TipoGenero> _TiposDeGeneros;
        private string _Telefono;
        private string _Email;
        private string _Latitud;
        private string _Longitud;
        /// <summary>
        /// Starts as true in the constructor and is copied unchanged into the record that
        /// getDatosDelComprador builds.
        /// </summary>
        private bool _IsGuardarDatos;

        public TipoPersona TipoPersonaSeleccionado
        {
            get
            {
                return this._TipoPersonaSeleccionado;
            }
            set
            {
                this._TipoPersonaSeleccionado = value;
                // Every setter raises the change even when the new value equals the old one,
                // because no comparison is made.
                this.RaisePropertyChanged("TipoPersonaSeleccionado");
            }
        }

        /// <summary>
        /// The whole list is replaced rather than edited, so bound pickers get one notification per
        /// reload.
        /// </summary>
        public List<TipoPersona> TiposDePersonas
        {
            get
            {
                return this._TiposDePersonas;
            }
            set
            {
                this._TiposDePersonas = value;
                this.RaisePropertyChanged("TiposDePersonas");
            }
        }

        public string Identificacion
        {
            get
            {
                return this._Identificacion;
            }
            set
            {
                this._Identificacion = value;
                this.RaisePropertyChanged("Identificacion");
            }
        }

        public string DireccionDeEnvioCompra
        {
            get
            {
                return this._DireccionDeEnvioCompra;
            }
            set
            {
                this._DireccionDeEnvioCompra = value;
                this.RaisePropertyChanged("DireccionDeEnvioCompra");
            }
        }

        public string PuntoDeReferencia
        {
            get
            {
                return this._PuntoDeReferencia;
            }
            set
            {
                this._PuntoDeReferencia = value;
                this.RaisePropertyChanged("PuntoDeReferencia");
            }
        }

        public string Observacion
        {
            get
            {
                return this._Observacion;
            }
            set
            {
                this._Observacion = value;
                this.RaisePropertyChanged("Observacion");
            }
        }

        public string NombreOrRazonSocial
        {
            get
            {
                return this._NombreOrRazonSocial;
            }
            set
            {
                this._NombreOrRazonSocial = value;
                this.RaisePropertyChanged("NombreOrRazonSocial");
            }
        }

        public string DireccionFiscal
        {
            get
            {
                return this._DireccionFiscal;
            }
            set
            {
                this._DireccionFiscal = value;
                this.RaisePropertyChanged("DireccionFiscal");
            }
        }

        public TipoGenero TipoGeneroSeleccionado
        {
            get
            {
                return this._TipoGeneroSeleccionado;
            }
            set
            {
                this._TipoGeneroSeleccionado = value;
                this.RaisePropertyChanged("TipoGeneroSeleccionado");
            }
        }

        public List<TipoGenero> TiposDeGeneros
        {
            get
            {
                return this._TiposDeGeneros;
            }
            set
            {
                this._TiposDeGeneros = value;
                this.RaisePropertyChanged("TiposDeGeneros");
            }
        }

        public string Telefono
        {
            get
            {
                return this._Telefono;
            }
            set
            {
                this._Telefono = value;
                this.RaisePropertyChanged("Telefono");
            }
        }

        public string Email
        {
            get
            {
                return this._Email;
            }
            set
            {
                this._Email = value;
                this.RaisePropertyChanged("Email");
            }
        }

        public string Latitud
        {
            get
            {
                return this._Latitud;
            }
            set
            {
                this._Latitud = value;
                this.RaisePropertyChanged("Latitud");
            }
        }

        public string Longitud
        {
            get
            {
                return this._Longitud;
            }
            set
            {
                this._Longitud = value;
                this.RaisePropertyChanged("Longitud");
            }
        }

        public bool IsGuardarDatos
        {
            get
            {
                return this._IsGuardarDatos;
            }
            set
            {
                this._IsGuardarDatos = value;
                this.RaisePropertyChanged("IsGuardarDatos");
            }
        }

        //Commands

        public Command CommandAceptar { get; set; }

        public Command CommandCancelar { get; set; }

        /// <summary>
        /// This is the record used only to prefill the form; accepting never updates it, because
        /// getDatosDelComprador always returns a new object.
        /// </summary>
        public DatosDelComprador datosDelComprador { set; get; }
        /// <summary>
        /// Both AceptarAsync and CancelarAsync call this callback without checking it, so it must
        /// be assigned through setIDatosDelComprador first.
        /// </summary>
        public IDatosDelComprador IDatosDelComprador { get; set; }


        public DatosDelCompradorViewModel(DatosDelComprador datosDelComprador)
        {
            this.datosDelComprador = datosDelComprador;

            this.IDatosDelComprador = null;

            // Empty lists give bindings and the Find calls in CargarDatos non-null collections
            // before the web service data arrives.
            this.TiposDePersonas = new List<TipoPersona>();
            this.TiposDeGeneros = new List<TipoGenero>();

            // Each command runs its async method from a lambda, so Execute returns before the
            // popup is closed or the callback runs.
            this.CommandAceptar = new Command(async () => await AceptarAsync());
            this.CommandCancelar = new Command(async () => await CancelarAsync());

            this.IsGuardarDatos = true;

        }

        public void setIDatosDelComprador(IDatosDelComprador iDatosDelComprador)
        {
            this.IDatosDelComprador = iDatosDelComprador;
        }


        /// <summary>
        /// Declared async void, so callers cannot await it. The lists must be loaded before the
        /// Find calls below, or both selections would stay null even for a valid earlier record.
        /// </summary>
        internal async void CargarDatos()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            await CargarItemsSource();
            // With no earlier record the form keeps its empty fields and IsGuardarDatos stays
            // true.
            if (this.datosDelComprador != null)
            {
                // Find returns null when no id matches. For example, a record saved with
                // TipoPersonaId 0, which getDatosDelComprador writes when nothing was selected,
                // leaves the picker empty unless some type has Id 0.
                this.TipoPersonaSeleccionado =
                    this.TiposDePersonas.Find(x => x.Id.Equals(this.datosDelComprador.TipoPersonaId));

                this.TipoGeneroSeleccionado =
                    this.TiposDeGeneros.Find(x => x.Id.Equals(this.datosDelComprador.TipoGeneroId));

                this.Identificacion = this.datosDelComprador.Identificacion;
                this.NombreOrRazonSocial = this.datosDelComprador.NombreOrRazonSocial;
                this.DireccionFiscal = this.datosDelComprador.DireccionFiscal;
                // The form property DireccionDeEnvioCompra maps to the model field
                // DireccionDeEnvio; getDatosDelComprador maps it back the same way.
                this.DireccionDeEnvioCompra = this.datosDelComprador.DireccionDeEnvio;
                this.PuntoDeReferencia = this.datosDelComprador.PuntoDeReferencia;
                this.Observacion = this.datosDelComprador.Observacion;
                this.Telefono = this.datosDelComprador.Telefono;
                this.Email = this.datosDelComprador.Email;
                this.Latitud = this.datosDelComprador.Latitud;
                this.Longitud = this.datosDelComprador.Longitud;
            }
            UserDialogs.Instance.HideLoading();
        }


        /// <summary>
        /// Both lists come back directly from ColeccionWebService calls that are not awaited, so
        /// they load on the calling thread while the loading dialog from CargarDatos is showing.
        /// </summary>
        private async Task CargarItemsSource()
        {
            // carga los tipos de personas
            this.TiposDePersonas = new ColeccionWebService().GetListTiposDePersonas(1);
            // carga los tipos de genero de las personas
            this.TiposDeGeneros = new ColeccionWebService().GetListTiposDeGeneros();
        }


        // valida los datos y, si son correctos, los acepta
        private async Task AceptarAsync()
        {
            // On a failed check the popup stays open and the user has already seen one alert.
            if (await ValidarDatos())
            {
                // The popup is closed before the callback runs, so the callback receives the data
                // after the form is gone.
                await PopupNavigation.Instance.PopAsync(true);
                await IDatosDelComprador.AceptarDatos(this.getDatosDelComprador());
            }
        }


        // Valida los datos antes de realizar un pedido
        private async Task<bool> ValidarDatos()
        {
            // Fields are checked in a fixed order: person type, identification, name, fiscal
            // address, shipping address, gender, then phone. Checking stops at the first failure
            // and shows a single alert. Email, reference point, observation and coordinates are
            // optional. IsNullOrEmpty lets a value made only of spaces pass, so an Identificacion
            // of "   " is accepted.
            if (this.TipoPersonaSeleccionado == null)
            {
                await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Seleccione un tipo de persona", "Aceptar");
                return false;
            }
            else
            {
                if (string.IsNullOrEmpty(this.Identificacion))
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Indique su número de identificación", "Aceptar");
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(this.NombreOrRazonSocial))
                    {
                        await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Indique su número nombre o razon social", "Aceptar");
                        return false;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this.DireccionFiscal))
                        {
                            await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Indique su dirección fiscal", "Aceptar");
                            return false;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(this.DireccionDeEnvioCompra))
                            {
                                await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Indique la dirección exacta de envio para su pedido", "Aceptar");
                                return false;
                            }
                            else
                            {
                                if (this.TipoGeneroSeleccionado == null)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Seleccione su tipo de genero", "Aceptar");
                                    return false;
                                }
                                else
                                {
                                    // The phone is the last required field, so reaching this check
                                    // means every earlier field is filled.
                                    if (string.IsNullOrEmpty(this.Telefono))
                                    {
                                        await Application.Current.MainPage.DisplayAlert("Disculpa",
                                                                    "Indique un número de teléfono para poderlo contactar", "Aceptar");
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Only reached when no branch above returned false.
            return true;
        }


        // cierra la ventana y cancela los datos
        private async Task CancelarAsync()
        {
            // The popup is closed before CancelarDatos runs, just as in AceptarAsync.
            await PopupNavigation.Instance.PopAsync(true);

            await IDatosDelComprador.CancelarDatos();
        }


        /// <summary>
        /// Builds a new record from the current fields on each call. A missing person type or
        /// gender becomes id 0, so a form with no gender picked yields TipoGeneroId 0.
        /// </summary>
        public DatosDelComprador getDatosDelComprador()
        {
            return new DatosDelComprador()
            {
                DireccionDeEnvio = this.DireccionDeEnvioCompra,
                DireccionFiscal = this.DireccionFiscal,
                Email = this.Email,
                Identificacion = this.Identificacion,
                Latitud = this.Latitud,
                Longitud = this.Longitud,
                NombreOrRazonSocial = this.NombreOrRazonSocial,
                PuntoDeReferencia = this.PuntoDeReferencia,
                Observacion = this.Observacion,
                Telefono = this.Telefono,
                TipoGeneroId = this.TipoGeneroSeleccionado != null ? this.TipoGeneroSeleccionado.Id : 0,
                TipoPersonaId = this.TipoPersonaSeleccionado != null ? this.TipoPersonaSeleccionado.Id : 0,
                IsGuardarDatos = this.IsGuardarDatos
            };
        }
    }
}
