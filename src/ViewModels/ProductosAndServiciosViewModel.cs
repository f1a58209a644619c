/*
 * Holds one company's list of products and services and fetches it from the server. The
 * constructor takes its navigation from the IViewModel host and starts a search at once.
 * RealizarBusquedaAsync searches again with FiltroBusqueda and then asks the host to redraw.
 * BuscarProductos shows a loading dialog, posts the company id, filter and session token, and on
 * success replaces EmpresaProductos; error cases show an alert and leave the list unchanged.
 * AddEmpresaProducto appends a product, then redraws and pops the top page.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class ProductosAndServiciosViewModel : ViewModelBase
    {

        /// <summary>
        /// Host screen. It supplies Navigation and is told to redraw through ReloadVista.
        /// </summary>
        readonly IViewModel IViewModel;

        readonly Empresa Empresa;

        public ProductosAndServiciosViewModel(IViewModel IViewModel, Empresa Empresa)
        {

            this.IViewModel = IViewModel;

            Navigation = IViewModel.GetNavigation();

            this.Empresa = Empresa;

            // Starts empty, so the list is never null even if the first search fails.
            EmpresaProductos = new List<EmpresaProducto>();

            BuscarProductos();

        }


        public string EmpresaSourceLogo
        {
            get
            {
                return Empresa.SourceLogo;
            }
        }

        public List<EmpresaProducto> _EmpresaProductos;
        public List<EmpresaProducto> EmpresaProductos
        {
            get
            {
                return _EmpresaProductos;
            }
            set
            {
                _EmpresaProductos = value;
                RaisePropertyChanged("EmpresaProductos");
            }
        }


        public int EmpresaId
        {

            get
            {
                return Empresa.EmpresaId;
            }

        }


        private string _FiltroBusqueda;
        public string FiltroBusqueda
        {
            get
            {
                return _FiltroBusqueda;
            }
            set
            {
                _FiltroBusqueda = value;
                RaisePropertyChanged("FiltroBusqueda");
            }
        }


        public ICommand CommandNuevoProdutoOrServicio
        {
            get
            {
                return new DelegateCommand(async () => await NuevoProdutoOrServicioAsync());
            }
        }

        async Task NuevoProdutoOrServicioAsync()
        {
            await Navigation.PushAsync(new ProductoOrServicioFormPage(this));

        }

        public ICommand CommandRealizarBusqueda
        {
            get
            {
                return new DelegateCommand(async () => await RealizarBusquedaAsync());
            }
        }

        async Task RealizarBusquedaAsync()
        {
            // BuscarProductos sends synchronously, so a successful search has filled the list before
            // the view redraws; the list page itself stays open.
            BuscarProductos();

            IViewModel.ReloadVista();
        }

        /// <summary>
        /// Callers cannot await this async void method. Because SendPostJson blocks, the success
        /// path completes before returning; only the alert paths reach an await.
        /// </summary>
        async void BuscarProductos()
        {

            UserDialogs.Instance.ShowLoading("Consultando, Por favor espere...!");

            try
            {

                WebService webService = new WebService("console/productosAndServicios.php");
                webService.AddParametroJson("EmpresaId", Empresa.EmpresaId);
                webService.AddParametroJson("FiltroBusqueda", FiltroBusqueda);
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);


                webService.SendPostJson();

                // The loading dialog is hidden before the status check so alerts do not appear
                // beneath it. The catch block also hides it for exceptions thrown before this
                // line.
                UserDialogs.Instance.HideLoading();

                if (webService.StatusCodeIs200())
                {

                    ResultadoWebService resultado = JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);

                    // The server can answer with status 200 yet report failure. In that case its
                    // Mensaje is shown and the current list is kept.
                    if (!resultado.IsOperacionExitosa)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                    }
                    else
                    {
                        // If Datos is not a JToken, the cast yields null and EmpresaProductos
                        // becomes null. The check after the try block then replaces it with an
                        // empty list.
                        EmpresaProductos = (resultado.Datos as Newtonsoft.Json.Linq.JToken)?.ToObject<List<EmpresaProducto>>();
                    }

                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }

            if (EmpresaProductos == null)
            {
                EmpresaProductos = new List<EmpresaProducto>();
            }

        }


        /// <summary>
        /// List&lt;T&gt;.Add raises no change event, so the screen is refreshed through
        /// ReloadDatos, which also pops the top page of the navigation stack.
        /// </summary>
        internal void AddEmpresaProducto(EmpresaProducto EmpresaProducto)
        {

            EmpresaProductos.Add(EmpresaProducto);

            ReloadDatos();

        }

        internal async void ReloadDatos()
        {
            IViewModel.ReloadVista();
            await Navigation.PopAsync();
        }


    }

}
