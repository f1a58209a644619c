/*
 * Presents one company's portion of the shopping cart and runs the checkout for it. Sending first
 * checks the company's minimum purchase and service connectivity, asks for confirmation, fetches
 * the buyer's data and opens a DatosDelCompradorPage with this object as its IDatosDelComprador.
 * When AceptarDatos is called, the cart and buyer data are posted to the service; on success the
 * user is sent to WhatsApp with the returned number and message, and the company is removed from
 * the cart only after they confirm sending there. TextButtonEnviarCompra reports each stage on the
 * send button.
 */
using System;
using System.Collections.ObjectModel;
using Fenroza.Lib.Interfaces;
using System.Windows.Input;
using Fenroza.ViewModels.Lib;
using Fenroza.Lib.WebServices.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.OpenWhatsApp;

namespace Fenroza.ViewModels
{
    public class CarritoDeCompraEmpresaViewModel : ViewModelBase, IDatosDelComprador
    {
        /// <summary>
        /// Static, so the buyer data last fetched or accepted are shared by every instance of this
        /// view model, not kept per company.
        /// </summary>
        static Fenroza.Lib.Model.DatosDelComprador datosDelComprador;
        Fenroza.Lib.Model.CarritoDeCompraEmpresa carritoDeCompraEmpresa;
        string _TextButtonEnviarCompra;

        public CarritoDeCompraEmpresaViewModel(Fenroza.Lib.Model.CarritoDeCompraEmpresa carritoDeCompraEmpresa)
        {
            this.carritoDeCompraEmpresa = carritoDeCompraEmpresa;

            // Writing through the property resets the flag stored on the company model and raises
            // its change notification.
            IsReintentarEnvioPorWhatsApp = false;

            if (carritoDeCompraEmpresa.IsReintentarEnvioPorWhatsApp)
            {
                TextButtonEnviarCompra = "Re-internar Enviar";
            }
            else
            {
                TextButtonEnviarCompra = "Enviar pedido";
            }
        }

        public string EmpresaSourceLogo
        {
            get
            {
                return carritoDeCompraEmpresa.EmpresaSourceLogo;
            }
        }

        public string EmpresaNombre
        {
            get
            {
                return carritoDeCompraEmpresa.EmpresaNombre;
            }
        }

        public ObservableCollection<Fenroza.Lib.Model.CarritoDeCompraSucursal> Sucursales
        {
            get
            {
                return carritoDeCompraEmpresa.Sucursales;
            }
        }

        /// <summary>
        /// Recomputed by the model on every read rather than cached here.
        /// </summary>
        public decimal SubTotal
        {
            get
            {
                return carritoDeCompraEmpresa.GetSubTotal();
            }
        }

        public string TotalGeneralConMonedaN2
        {
            get
            {
                return carritoDeCompraEmpresa.MostrarPrecioTipoMonedaSimbolo + " " + carritoDeCompraEmpresa.GetSubTotal().ToString("N2");
            }
        }

        public string TextButtonEnviarCompra
        {
            get
            {
                return _TextButtonEnviarCompra;
            }

            set
            {
                _TextButtonEnviarCompra = value;
                RaisePropertyChanged("TextButtonEnviarCompra");
            }
        }

        public ICommand CommandEnviarCarritoDeCompra
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await EnviarCarritoDeCompraAsync();

                });
            }
        }

        public bool IsReintentarEnvioPorWhatsApp
        {
            get
            {
                return carritoDeCompraEmpresa.IsReintentarEnvioPorWhatsApp;
            }
            set
            {
                carritoDeCompraEmpresa.IsReintentarEnvioPorWhatsApp = value;
                RaisePropertyChanged("IsReintentarEnvioPorWhatsApp");
            }
        }

        /// <summary>
        /// Shown only when a minimum is configured (greater than zero) and the subtotal is below
        /// it; e.g. minimum 50 and subtotal 30 shows the message, while minimum 0 never does.
        /// </summary>
        public bool IsVisibleMensajeDeCompraMinima
        {
            get
            {
                if (carritoDeCompraEmpresa.MontoMinimoFacturadoCarritoDeCompra > 0
                    && carritoDeCompraEmpresa.GetSubTotal() < carritoDeCompraEmpresa.MontoMinimoFacturadoCarritoDeCompra)
                {
                    return true;
                }

                return false;
            }
        }

        public string TextoDeCompraMinima
        {
            get
            {
                return "Compra mínima " + carritoDeCompraEmpresa.MostrarPrecioTipoMonedaSimbolo + " " + carritoDeCompraEmpresa.MontoMinimoFacturadoCarritoDeCompra.ToString("N2");
            }
        }

        /// <summary>
        /// The same minimum test as IsVisibleMensajeDeCompraMinima gates the send; a cart that
        /// fails it only gets a red toast and the button text is left unchanged.
        /// </summary>
        async System.Threading.Tasks.Task EnviarCarritoDeCompraAsync()
        {
            try
            {
                bool isCompraMinimaValida = true;

                if (carritoDeCompraEmpresa.MontoMinimoFacturadoCarritoDeCompra > 0
                    && carritoDeCompraEmpresa.GetSubTotal() < carritoDeCompraEmpresa.MontoMinimoFacturadoCarritoDeCompra)
                {
                    isCompraMinimaValida = false;
                }

                if (isCompraMinimaValida)
                {
                    TextButtonEnviarCompra = "Verificando conexión al servicio...";

                    // When the service is unreachable the flow stops here with a retry label on
                    // the button and no confirmation prompt.
                    if (await WebService.IsSinConexionAsync())
                    {
                        await Application.Current.MainPage.DisplayAlert("Disculpla", "No se pudo conectar al servicio, por favor intenta nuevamente", "Aceptar");
                        TextButtonEnviarCompra = "Re-intentar enviar pedido";
                        return;
                    }

                    bool aceptar = await Application.Current.MainPage.DisplayAlert("Enviar compra", "¿Realmente desea proceder a enviar su confirmación de compra para '" 
                                                                                   + carritoDeCompraEmpresa.EmpresaNombre + "'?", "Si", "No");
                    if (aceptar)
                    {
                        TextButtonEnviarCompra = "Por favor, espere...";

                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Por favor, espere...!");

                        // Buyer data are fetched before the data page opens, so the page receives
                        // the service's current buyer data; the loading indicator covers only this
                        // fetch.
                        Fenroza.Lib.WebServices.ConsultadorDatosDelCompradorWebService consultarDatosDelComprador = new Fenroza.Lib.WebServices.ConsultadorDatosDelCompradorWebService();

                        await consultarDatosDelComprador.Consultar();

                        datosDelComprador = consultarDatosDelComprador.DatosDelComprador;

                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();

                        Views.DatosDelCompradorPage datosDelCompradorPage = new Views.DatosDelCompradorPage(datosDelComprador);
                        // Registers this view model as the page's IDatosDelComprador, so the page
                        // can hand the entered data back through AceptarDatos or CancelarDatos.
                        datosDelCompradorPage.setIDatosDelComprador(this);

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(datosDelCompradorPage);

                        // Returning here leaves the button on the waiting text; it changes again
                        // when AceptarDatos starts the send or CancelarDatos restores it.
                        return;
                    }

                    // Reached only when the user declines the confirmation prompt.
                    TextButtonEnviarCompra = "Enviar pedido";
                }
                else
                {
                    TiendaOnlineViewModel.Current.ToastRed("Su pedido no cumple el monto mínimo de la compra para poder ser enviado. Por favor verifique!");
                }
            }
            catch (Exception)
            {
                // Any failure in the flow, including the buyer data fetch, hides the loading
                // indicator and restores the default button text before telling the user.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                TextButtonEnviarCompra = "Enviar pedido";

                await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }
        }

        /// <summary>
        /// Posts this company's cart, the session's security token and the static buyer data as
        /// JSON to the checkout endpoint, then reads the service's result into the model's
        /// ResultadoWebService.
        /// </summary>
        async System.Threading.Tasks.Task ProcesarEnvioDeCarritoDeCompra()
        {
            try
            {
                TextButtonEnviarCompra = "Enviando compra...";

                WebService webService = new WebService("fenroza/enviarCarritoDeCompra.php");

                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                webService.AddParametroJson("CarritoDeCompra", carritoDeCompraEmpresa);

                webService.AddParametroJson("DatosDelComprador", datosDelComprador);

                await webService.SendPostJsonAsync();

                // A status other than 200 resets the button and shows a message.
                if (webService.StatusCodeIs200())
	            {
	                // The model keeps the deserialized result, including the WhatsApp number and
	                // message used in the next step.
	                carritoDeCompraEmpresa.ResultadoWebService = Newtonsoft.Json.JsonConvert.DeserializeObject<Fenroza.Lib.Model.ResultadoEnvioCarritoDeCompraWebService>(webService.GetHttpRespuesta().Content);

                    // A 200 response can still report a failed operation; in that case the
                    // service's own message is shown and the button is reset.
                    if (carritoDeCompraEmpresa.ResultadoWebService.IsOperacionExitosa)
                    {
                        await Application.Current.MainPage.DisplayAlert("Exito", carritoDeCompraEmpresa.ResultadoWebService.Mensaje, "Aceptar");

                        await Application.Current.MainPage.DisplayAlert("Enviar pedido por WhatsApp", "Ahora vamos a proceder a enviar su pedido al WhatsApp de " + carritoDeCompraEmpresa.EmpresaNombre, "Aceptar");

                        await EnviarMensajeDeConfirmacionDeCompraPorWhatsApp(carritoDeCompraEmpresa.ResultadoWebService.NumeroWhatsApp, carritoDeCompraEmpresa.ResultadoWebService.MensajeWhatsApp);
                    }
                    else
                    {
                        TextButtonEnviarCompra = "Enviar pedido";
                        await Application.Current.MainPage.DisplayAlert("Disculpa", carritoDeCompraEmpresa.ResultadoWebService.Mensaje, "Aceptar");
                    }
	            }
                else
                {
                    TextButtonEnviarCompra = "Enviar pedido";
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
            catch (Exception)
            {
                TextButtonEnviarCompra = "Enviar pedido";

                await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }
        }

        /// <summary>
        /// Opens the WhatsApp chat with the service-supplied number and text, then relies on the
        /// user to say whether the message went out.
        /// </summary>
        async System.Threading.Tasks.Task EnviarMensajeDeConfirmacionDeCompraPorWhatsApp(string numeroWhatsApp, string mensajeWhatsApp)
        {
            Chat.Open(numeroWhatsApp, mensajeWhatsApp);

            if (await Application.Current.MainPage.DisplayAlert("¿Si logro enviar su pedido por WhatsApp?", 
                                                                "Por favor, confirme si usted logro tambien enviar su pedido al WhatsApp de " + carritoDeCompraEmpresa.EmpresaNombre,
                                                                "Si", "No"))
            {
                // Only a confirmed WhatsApp send removes the company from the saved cart; the
                // order was already accepted by the service at this point.
                await CarritoDeCompraViewModel.Current.EliminarCarritoDeCompraEmpresa(carritoDeCompraEmpresa);
            }
            else
            {
                TextButtonEnviarCompra = "Re-intentar envio por WhatsApp";
                // Answering "No" offers to reopen the chat and ask again; the user may decline.
                if (await Application.Current.MainPage.DisplayAlert("Enviar pedido por WhatsApp",
                                                                    "¿Desea volver a intentar enviar su pedido al WhatsApp de " + carritoDeCompraEmpresa.EmpresaNombre + "?",
                                                                    "Si", "No"))
                {
                    // Each retry reopens the chat with the same number and message before asking
                    // again.
                    await EnviarMensajeDeConfirmacionDeCompraPorWhatsApp(numeroWhatsApp, mensajeWhatsApp);
                }
            }
        }

        /// <summary>
        /// The accepted data replace the shared static copy before the post, so the request carries
        /// what the user confirmed on the page.
        /// </summary>
        public async System.Threading.Tasks.Task AceptarDatos(Fenroza.Lib.Model.DatosDelComprador datosDelComprador)
        {
			CarritoDeCompraEmpresaViewModel.datosDelComprador = datosDelComprador;

            await ProcesarEnvioDeCarritoDeCompra();
        }

        /// <summary>
        /// Only the button text is restored; the cart and the stored buyer data are left as they
        /// were.
        /// </summary>
        public async System.Threading.Tasks.Task CancelarDatos()
        {
            TextButtonEnviarCompra = "Enviar pedido";
        }
    }
}
