/*
 * Keeps the featured-products list as an observable collection of ProductoBuscadoViewModel.
 * LoadProductosDestacados fills it from the server, and Insertar and Eliminar edit it in place.
 * Entries are matched by product code, so Insertar never adds a code that is already present.
 * RaisePropertyChangedConUserSesion forwards a session change to every entry so that their
 * session-dependent bindings refresh.
 */
using Xamarin.Forms;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenroza.ViewModels.Lib;
using Newtonsoft.Json;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Views;
using Xamarin.Essentials;
using Fenroza.Lib.WebServices.Base;
using Rg.Plugins.Popup.Services;

namespace Fenroza.ViewModels
{
    internal class ProductosDestacadosViewModel : ViewModelBase
    {

        readonly IVista iVista;


        public ProductosDestacadosViewModel(INavigation navigation, IVista iVista)
        {
            ProductosDestacados = new System.Collections.ObjectModel.ObservableCollection<ProductoBuscadoViewModel>();
            Navigation = navigation;
            this.iVista = iVista;
        }

        internal void RaisePropertyChangedConUserSesion()
        {
            foreach(ProductoBuscadoViewModel o in ProductosDestacados)
            {
                o.RaisePropertyChangedConUserSesion();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ProductoBuscadoViewModel> ProductosDestacados { get; set; }
        public async Task LoadProductosDestacados()
        {

            // Cleared before the request. A failed or non-200 load leaves the list empty, and a
            // failure partway through the loop leaves only the entries added so far.
            ProductosDestacados.Clear();


            try
            {

                WebService webService = new WebService("fenroza/productosDestacados.php");
                webService.AddParametroJson("EmpresaId", WebService.EmpresaId);
                webService.AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId);
                webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

                await webService.SendPostJsonAsync();

                if (webService.StatusCodeIs200())
                {

                    RespuestaBuscadorDeProductos RespuestaProductos = JsonConvert.DeserializeObject<RespuestaBuscadorDeProductos>(webService.GetHttpRespuesta().Content);

                    RespuestaProductos.EstablecerSourceInFotos();

                    foreach (ProductoBuscado o in RespuestaProductos.Productos)
                    {
                        ProductosDestacados.Add( new ProductoBuscadoViewModel( o ));
                    }

                }

            }
            catch (Exception ex ) {

            }

            // Raised after both success and failure, so bindings re-read the collection in every
            // case.
            RaisePropertyChanged("ProductosDestacados");

        }

        public void Eliminar(ProductoBuscadoViewModel productoBuscadoViewModel)
        {

            ProductoBuscadoViewModel encontrado = Get(productoBuscadoViewModel);
            if(encontrado != null)
            {

                // Removes the list's entry with the same code, which may be a different instance
                // from the one passed in.
                ProductosDestacados.Remove(encontrado);

                RaisePropertyChanged("ProductosDestacados");

            }

        }

        /// <summary>
        /// Adds only when no entry has the same Codigo. It adds a new wrapper around the same
        /// ProductoBuscado rather than the passed view model, so the list's entry and the caller's
        /// object are distinct but share one product.
        /// </summary>
        public void Insertar(ProductoBuscadoViewModel productoBuscadoViewModel)
        {

            if (Get(productoBuscadoViewModel) == null)
            {

                ProductosDestacados.Add(new ProductoBuscadoViewModel(productoBuscadoViewModel.ProductoBuscado));

                RaisePropertyChanged("ProductosDestacados");

            }

        }


        /// <summary>
        /// Linear search by Codigo that returns the first match, or null when nothing matches.
        /// </summary>
        ProductoBuscadoViewModel Get(ProductoBuscadoViewModel productoBuscadoViewModel)
        {

            foreach(ProductoBuscadoViewModel o in ProductosDestacados)
            {
                if (o.Codigo.Equals(productoBuscadoViewModel.Codigo))
                {
                    return o;
                }
            }

            return null;
        }

    }

}
