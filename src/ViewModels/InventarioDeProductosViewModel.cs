/*
 * Searches a company's product inventory by branch, line, subline and free text, and opens a form
 * for adding a product. Branch and line lists are fetched through ColeccionWebService in the
 * constructor, and picking a line fetches its sublines. BuscarProductosAsync posts the selected
 * ids and the text to the service, using 0 for each filter not chosen. It replaces
 * InventarioDeProductos with the result and asks the owning IViewModel to reload its view.
 * AddInventarioProducto appends a product, reloads the view and pops the top page.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Fenroza.Lib.Clases;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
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
    public class InventarioDeProductosViewModel : ViewModelBase
    {
        /// <summary>
        /// The owning view, which supplies Navigation and is told to reload after searches and
        /// additions.
        /// </summary>
        private Fenroza.Lib.Interfaces.IViewModel IViewModel;
        public  List<InventarioProducto> _InventarioDeProductos;
        private List<Sucursal> _Sucursales;
        private Sucursal _SucursalSeleccionada;
        private List<Linea> _Lineas;
        private Linea _LineaSeleccionada;
        private List<SubLinea> _SubLineas;
        private SubLinea _SubLineaSeleccionada;
        private string _FiltroBuscador;
       
        /// <summary>
        /// Both lookups return their lists directly, so the constructor waits for them before it
        /// returns. The inventory stays empty until the first search.
        /// </summary>
        public InventarioDeProductosViewModel(Fenroza.Lib.Interfaces.IViewModel IViewModel,Empresa Empresa)
        {
            this.IViewModel = IViewModel;
            this.Navigation = IViewModel.GetNavigation();
            this.Empresa = Empresa;

            this.Lineas = new ColeccionWebService().GetListLineas(Empresa.EmpresaId);
            this.Sucursales = new ColeccionWebService().GetListSucursales(Empresa.EmpresaId);
            this.InventarioDeProductos = new List<InventarioProducto>();

        }
        public Empresa Empresa { get; set; }
        public string NombreDeLaEmpresa
        {
            get
            {
                return Empresa.Nombre;
            }
        }

        public  List<InventarioProducto> InventarioDeProductos
        {
            get
            {
                return _InventarioDeProductos;
            }
            set
            {
                _InventarioDeProductos = value;
                RaisePropertyChanged("InventarioDeProductos");
            }
        }
        public List<Sucursal> Sucursales
        {
            get
            {
                return _Sucursales;
            }
            set
            {
                _Sucursales = value;
                RaisePropertyChanged("Sucursales");
            }
        }
        public Sucursal SucursalSeleccionada
        {
            get
            {
                return _SucursalSeleccionada;
            }
            set
            {
                _SucursalSeleccionada = value;
                RaisePropertyChanged("SucursalSeleccionada");
            }
        }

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
        public Linea LineaSeleccionada
        {
            get
            {
                return _LineaSeleccionada;
            }
            set
            {
                _LineaSeleccionada = value;
                RaisePropertyChanged("LineaSeleccionada");
                // A null line leaves the sublines and their selection as they were. A line Id of 0
                // clears both the subline list and the selected subline. Any other id fetches that
                // line's sublines for the company, replacing the list.
                if (value != null)
                {
                    if (_LineaSeleccionada != null)
                    {
                        if (_LineaSeleccionada.Id == 0)
                        {
                            this.SubLineas = null;
                            this.SubLineaSeleccionada = null;

                        }
                        else
                        {
                            this.SubLineas = new ColeccionWebService().GetListSubLineas(Empresa.EmpresaId,_LineaSeleccionada.Id);

                        }

                    }
                   
                }
            }
        }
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
        public SubLinea SubLineaSeleccionada
        {
            get
            {
                return _SubLineaSeleccionada;
            }
            set
            {
                _SubLineaSeleccionada = value;
                RaisePropertyChanged("SubLineaSeleccionada");
            }
        }

        public string FiltroBuscador
        {
            get
            {
                return _FiltroBuscador;
            }
            set
            {
                _FiltroBuscador = value;
                RaisePropertyChanged("FiltroBuscador");
            }
        }

        public int EmpresaId
        {
            get
            {
                return Empresa.EmpresaId;
            }
        }
        /// <summary>
        /// 0 when no branch is selected; the search sends this value as is.
        /// </summary>
        public int SucursalId
        {
            get
            {
                if (this.SucursalSeleccionada == null)
                {
                    return 0;
                }
                return this.SucursalSeleccionada.SucursalId;
            }
        }
        /// <summary>
        /// Like SucursalId, 0 when no line is selected, including when the list is cleared.
        /// </summary>
        public int LineaId
        {
            get
            {
                if (this.LineaSeleccionada == null)
                {
                    return 0;
                }
                return this.LineaSeleccionada.Id;
            }
        }
        public int SubLineaId
        {
            get
            {
                if (this.SubLineaSeleccionada == null)
                {
                    return 0;
                }
                return this.SubLineaSeleccionada.Id;
            }
        }


        #region Command
        /// <summary>
        /// A new command is built on each read.
        /// </summary>
        public ICommand CommandAgregarNuevoProducto
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await AgregarNuevoProductoAsync();
                });
            }
        }

        /// <summary>
        /// The form receives this model and null in place of a product.
        /// </summary>
        private async Task AgregarNuevoProductoAsync()
        {
            await this.Navigation.PushAsync(new InventarioProductoFormPage(this,null));
        }


        public ICommand CommandBuscarProductos
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await BuscarProductosAsync();
                });
            }
        }

        /// <summary>
        /// The loading dialog is hidden as soon as the request returns, before the status check, so
        /// it is gone when any alert shows. A 200 response replaces the whole list and then asks
        /// the view to reload, while other statuses leave the previous results in place.
        /// </summary>
        private async Task BuscarProductosAsync()
        {

            UserDialogs.Instance.ShowLoading("Por favor, espere...!");
            try
            {
                var webService = new WebService("console/buscarInventarioDeProductos.php");
                webService.AddParametroJson("ClienteTokenSecurity",UserSesion.userSesion.TokenSecurity);
                webService.AddParametroJson("EmpresaId", Empresa.EmpresaId);
                webService.AddParametroJson("SucursalId", this.SucursalId);
                webService.AddParametroJson("LineaId", this.LineaId);
                webService.AddParametroJson("SubLineaId", this.SubLineaId);
                webService.AddParametroJson("FiltroBuscador", this.FiltroBuscador);
                await webService.SendPostJsonAsync();
                UserDialogs.Instance.HideLoading();
                if (webService.StatusCodeIs200() == true)
                {

                    this.InventarioDeProductos = JsonConvert.DeserializeObject<List<InventarioProducto>>(webService.GetHttpRespuesta().Content);
                    this.IViewModel.ReloadVista();
                }
                else
                {

                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }

            }
            catch (Exception exception)
            {
                // HideLoading runs here too because the exception may be thrown before the call
                // after the request.
                UserDialogs.Instance.HideLoading();
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }
        }

        #endregion

        /// <summary>
        /// Mutates the current list in place, which raises no property change, so the explicit view
        /// reload that follows is what shows the new item.
        /// </summary>
        internal void AddInventarioProducto(InventarioProducto inventarioProducto)
        {
            this.InventarioDeProductos.Add(inventarioProducto);
            this.ReloadInventarioDeProductos();
        }
        /// <summary>
        /// async void: it reloads the view, then pops whatever page is on top of the stack, such as
        /// the form opened by AgregarNuevoProductoAsync.
        /// </summary>
        internal async void ReloadInventarioDeProductos()
        {
            this.IViewModel.ReloadVista();
            await this.Navigation.PopAsync();

        }

        
    }
}
