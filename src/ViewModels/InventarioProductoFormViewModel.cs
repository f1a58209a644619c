/*
 * Backs the form that creates or edits one inventory entry, wrapping a single InventarioProducto
 * that every bound property reads from and writes to directly. The constructor picks new or edit
 * mode and loads the Sucursales and TiposDeMonedas lists from ColeccionWebService before the page
 * binds. Picking the product pushes FichasPage, and the chosen card's data is copied into the
 * entry when that page disappears. Saving posts the whole entry with EmpresaId and the session
 * token as JSON. On success the parent InventarioDeProductosViewModel either gets the new entry
 * appended or is asked to reload, so the parent must always be passed in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class InventarioProductoFormViewModel : ViewModelBase
    {
        /// <summary>
        /// Parent list view model: supplies EmpresaId and Empresa, and receives the saved entry at
        /// the end of GuardarAsync.
        /// </summary>
        private InventarioDeProductosViewModel InventarioDeProductosViewModel;
        /// <summary>
        /// The entry being edited. In edit mode this is the caller's own instance, so every
        /// property setter changes the caller's data at once, even if the user never saves.
        /// </summary>
        private InventarioProducto InventarioProducto;                
        /// <summary>
        /// True until the first successful save of a new entry; it picks the button text and
        /// whether GuardarAsync adds the entry to the parent or asks it to reload.
        /// </summary>
        private bool IsNew { get; set; }

        public InventarioProductoFormViewModel(INavigation navigation, InventarioDeProductosViewModel InventarioDeProductosViewModel, InventarioProducto InventarioProducto = null)
        {
            this.InventarioDeProductosViewModel = InventarioDeProductosViewModel;
            this.Navigation = navigation;

            // A null argument switches to create mode with a fresh InventarioProducto.
            if (InventarioProducto == null)
            {
                this.InventarioProducto = new InventarioProducto();                
                this.Titulo = "Nuevo producto";

                this.IsNew = true;
            }
            else
            {
                this.InventarioProducto = InventarioProducto;                
                this.Titulo = "Editar producto";

                this.IsNew = false;
            }

            // Both lists are fetched inside the constructor. SucursalSeleccionada and
            // EstablecerPreciosTipoMoneda find their current value by searching these lists.
            this.Sucursales = new ColeccionWebService().GetListSucursales(InventarioDeProductosViewModel.EmpresaId);
            this.TiposDeMonedas = new ColeccionWebService().GetListTiposDeMonedas();
        }


        private string _Titulo;
        public string Titulo
        {
            get { return _Titulo; }
            set
            {
                _Titulo = value;
                RaisePropertyChanged("Titulo");
            }
        }

        /// <summary>
        /// False while ProductoId is 0, meaning no product card has been picked yet;
        /// FichasPage_Disappearing raises this property after a pick.
        /// </summary>
        public bool IsFichaSeleccionada
        {
            get
            {                
                if(InventarioProducto.ProductoId == 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Rebuilt from the model on each read; for example Codigo "A1" and Nombre "Tornillo" give
        /// "A1 - Tornillo".
        /// </summary>
        public string CodigoAndNombre
        {
            get
            {
                return InventarioProducto.Codigo + " - " + InventarioProducto.Nombre;
            }
        }

        public string SourceFoto
        {
            get
            {
                return InventarioProducto.SourceFoto;
            }
        }

        public string LineaNombre
        {
            get
            {
                return InventarioProducto.LineaNombre;
            }
        }

        public string SubLineaNombre
        {
            get
            {
                return InventarioProducto.SubLineaNombre;
            }
        }

        private List<Sucursal> _Sucursales;
        public List<Sucursal> Sucursales
        {
            get { return _Sucursales; }
            set
            {
                _Sucursales = value;
                RaisePropertyChanged("Sucursales");
            }
        }

        /// <summary>
        /// The getter does not use the backing field: it searches Sucursales for the entry whose
        /// SucursalId equals the model's. It returns null when the list is not loaded or nothing
        /// matches. The setter copies the id and NombreComercial into the model, or resets them to
        /// 0 and an empty string on null.
        /// </summary>
        public Sucursal SucursalSeleccionada
        {
            get
            {
                if(Sucursales != null)
                {
                    foreach (Sucursal o in Sucursales)
                    {
                        if (o.SucursalId.Equals(InventarioProducto.SucursalId))
                        {
                            return o;
                        }
                    }
                }

                return null;                
            }
            set
            {
                _SucursalSeleccionada = value;

                if(value != null)
                {
                    InventarioProducto.SucursalId = _SucursalSeleccionada.SucursalId;
                    InventarioProducto.SucursalNombre = _SucursalSeleccionada.NombreComercial;
                }
                else
                {
                    InventarioProducto.SucursalId = 0;
                    InventarioProducto.SucursalNombre = "";
                }

                RaisePropertyChanged("SucursalSeleccionada");
            }
        }
        private Sucursal _SucursalSeleccionada;

        /// <summary>
        /// The setter also raises IsVisibleEstablecerPreciosEnOtraMoneda because that property is
        /// derived from this flag; without the second notification the other-currency controls
        /// would not toggle.
        /// </summary>
        public bool IsEstablecerPrecioTipoMonedaEmpresa
        {
            get
            {
                return InventarioProducto.IsEstablecerPrecioTipoMonedaEmpresa;
            }
            set
            {
                InventarioProducto.IsEstablecerPrecioTipoMonedaEmpresa = value;

                RaisePropertyChanged("IsEstablecerPrecioTipoMonedaEmpresa");
                RaisePropertyChanged("IsVisibleEstablecerPreciosEnOtraMoneda");
            }
        }

        /// <summary>
        /// Inverse of IsEstablecerPrecioTipoMonedaEmpresa: the other-currency selector shows only
        /// while prices are not set in the company's currency.
        /// </summary>
        public bool IsVisibleEstablecerPreciosEnOtraMoneda
        {
            get
            {
                if (IsEstablecerPrecioTipoMonedaEmpresa)
                {
                    return false;
                }

                return true;
            }
        }

        private List<TipoMoneda> _TiposDeMonedas;
        public List<TipoMoneda> TiposDeMonedas
        {
            get { return _TiposDeMonedas; }
            set
            {
                _TiposDeMonedas = value;
                RaisePropertyChanged("TiposDeMonedas");
            }
        }

        /// <summary>
        /// Resolved like SucursalSeleccionada: the getter matches EstablecerPrecioTipoMonedaId
        /// against TiposDeMonedas and returns null when no Id matches. The setter also stores
        /// TipoMonedaPrecioNombre, the name that InventarioProductoViewModel.TextPrecio puts in
        /// front of the price.
        /// </summary>
        public TipoMoneda EstablecerPreciosTipoMoneda
        {
            get
            {                
                foreach(TipoMoneda o in TiposDeMonedas)
                {
                    if (o.Id.Equals(InventarioProducto.EstablecerPrecioTipoMonedaId))
                    {
                        return o;
                    }
                }

                return null;
            }
            set
            {
                _EstablecerPreciosTipoMoneda = value;

                if (value != null)
                {
                    InventarioProducto.EstablecerPrecioTipoMonedaId = _EstablecerPreciosTipoMoneda.Id;
                    InventarioProducto.TipoMonedaPrecioNombre = _EstablecerPreciosTipoMoneda.Nombre;                    
                }
                else
                {
                    InventarioProducto.EstablecerPrecioTipoMonedaId = 0;
                    InventarioProducto.TipoMonedaPrecioNombre = "";
                }

                RaisePropertyChanged("EstablecerPreciosTipoMoneda");
            }
        }
        private TipoMoneda _EstablecerPreciosTipoMoneda;

        /// <summary>
        /// This and the following numeric and flag properties write straight into the model and
        /// raise only their own name.
        /// </summary>
        public decimal PromedioDeVentaDiario
        {
            get
            {
                return InventarioProducto.PromedioDeVentaDiario;
            }
            set
            {
                InventarioProducto.PromedioDeVentaDiario = value;

                RaisePropertyChanged("PromedioDeVentaDiario");
            }
        }

        public decimal Stock
        {
            get
            {
                return InventarioProducto.Stock;
            }
            set
            {
                InventarioProducto.Stock = value;

                RaisePropertyChanged("Stock");
            }
        }

        public decimal Costo
        {
            get
            {
                return InventarioProducto.Costo;
            }
            set
            {
                InventarioProducto.Costo = value;

                RaisePropertyChanged("Costo");
            }
        }

        public decimal Precio
        {
            get
            {
                return InventarioProducto.Precio;
            }
            set
            {
                InventarioProducto.Precio = value;

                RaisePropertyChanged("Precio");
            }
        }

        public bool IsExento
        {
            get
            {
                return InventarioProducto.IsExento;
            }
            set
            {
                InventarioProducto.IsExento = value;

                RaisePropertyChanged("IsExento");
            }
        }

        public bool IsActivo
        {
            get
            {
                return InventarioProducto.IsActivo;
            }
            set
            {
                InventarioProducto.IsActivo = value;

                RaisePropertyChanged("IsActivo");
            }
        }

        /// <summary>
        /// GuardarAsync raises this after the first successful save of a new entry, so the button
        /// switches to the edit wording.
        /// </summary>
        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                {
                    return "Agregar nuevo producto";
                }

                return "Guardar cambios";
            }
        }


        /// <summary>
        /// Each read of the property builds a new DelegateCommand, with no can-execute predicate.
        /// </summary>
        public ICommand CommandSeleccionarFicha
        {
            get
            {
                return new DelegateCommand(async () => { await this.SeleccionarFichaAsync(); }, null);
            }
        }

        /// <summary>
        /// Kept as a field so FichasPage_Disappearing can read the selection from the page that was
        /// pushed.
        /// </summary>
        private FichasPage FichasPage;

        /// <summary>
        /// Builds a FichasPage for the parent's Empresa, subscribes to its Disappearing event and
        /// then pushes it. The subscription is made before the push so that leaving the page is
        /// caught.
        /// </summary>
        private async Task SeleccionarFichaAsync()
        {
            //Creamos una ficha provisional para tener acceso al eventos de las fichasPage.
            FichasPage = new FichasPage(this.InventarioDeProductosViewModel.Empresa);

            //Asignamos evento para saber en que momento el usuario ha seleccionado una ficha.
            this.FichasPage.Disappearing += FichasPage_Disappearing;

            //Mostramos la ficha para que el cliente seleccione el producto.
            await this.Navigation.PushAsync(FichasPage);
        }

        /// <summary>
        /// Runs when the pushed FichasPage disappears. If a card was selected, its id, code, name,
        /// photo, line and subline are copied into the model and the display properties built from
        /// them are raised. If the user went back without choosing, the model is left as it was.
        /// </summary>
        private void FichasPage_Disappearing(object sender, System.EventArgs e)
        {
            //Si se seleccionó una ficha.
            if(FichasPage != null)
            {
                if (FichasPage.FichaSeleccionada != null)
                {
                    //Mandamos informacion de la ficha seleccionada al inventario de productos.
                    InventarioProducto.ProductoId = FichasPage.FichaSeleccionada.Id;
                    InventarioProducto.Codigo = FichasPage.FichaSeleccionada.Codigo;
                    InventarioProducto.Nombre = FichasPage.FichaSeleccionada.Nombre;
                    InventarioProducto.SourceFoto = FichasPage.FichaSeleccionada.SourceFoto;
                    InventarioProducto.LineaNombre = FichasPage.FichaSeleccionada.LineaNombre;
                    InventarioProducto.SubLineaNombre = FichasPage.FichaSeleccionada.SubLineaNombre;


                    //Manadamos notificar que los datos han cambiado para refrescar los componentes gáficos.
                    RaisePropertyChanged("IsFichaSeleccionada");
                    RaisePropertyChanged("CodigoAndNombre");
                    RaisePropertyChanged("SourceFoto");
                    RaisePropertyChanged("LineaNombre");
                    RaisePropertyChanged("SubLineaNombre");
                }
            }
        }

        public ICommand CommandGuardar
        {
            get
            {
                return new DelegateCommand(async () => { await this.GuardarAsync(); }, null);
            }
        }

        /// <summary>
        /// Shows a loading dialog, then posts the entry, EmpresaId and session token. Success needs
        /// an HTTP 200 and a ResultadoWebService whose IsOperacionExitosa is true. A false flag
        /// shows the server's Mensaje; a non-200 status or any exception shows a fixed apology. All
        /// three leave is_guardado false.
        /// </summary>
        private async Task GuardarAsync()
        {
            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            // Starts true and is cleared on each failure path, so only a full successful round
            // trip reaches the block at the end.
            bool is_guardado = true;

            try
            {
                WebService webService = new WebService("console/guardarInventarioProducto.php");                
                webService.AddParametroJson("InventarioProducto", this.InventarioProducto);
                webService.AddParametroJson("EmpresaId", this.InventarioDeProductosViewModel.EmpresaId);
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                await webService.SendPostJsonAsync();
                // Hidden as soon as the request returns, before any alert can be shown.
                UserDialogs.Instance.HideLoading();

                if (webService.StatusCodeIs200())
                {
                    var respuesta = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);

                    if (respuesta.IsOperacionExitosa)
                    {
                        // The server's IdAfectado is written onto the model; for a new entry this
                        // is the id it carries when it is added to the parent list.
                        InventarioProducto.Id = respuesta.IdAfectado;                        
                    }
                    else
                    {
                        is_guardado = false;

                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", respuesta.Mensaje, "Aceptar");
                    }
                }
                else
                {
                    is_guardado = false;
                    
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception)
            {
                // The exception path hides the loading dialog itself, because the call after the
                // request may not have been reached.
                UserDialogs.Instance.HideLoading();

                is_guardado = false;

                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            if (is_guardado)
            {
                // A new entry is added to the parent list once and IsNew turns false, so tapping
                // the button again takes the reload branch instead of adding it a second time. An
                // existing entry was already changed in place, so the parent only reloads.
                if (IsNew)
                {
                    this.InventarioDeProductosViewModel.AddInventarioProducto(InventarioProducto);
                    this.IsNew = false;
                    RaisePropertyChanged("TextButtonGuardar");
                }
                else
                {
                    this.InventarioDeProductosViewModel.ReloadInventarioDeProductos();
                }                

                UserDialogs.Instance.HideLoading();                
            }
        }
    }
}
