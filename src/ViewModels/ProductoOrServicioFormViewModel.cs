/*
 * Backs the create/edit form for a company product or service. A null EmpresaProducto selects new
 * mode with a fresh entity; otherwise the given entity is edited in place. The mode drives Titulo
 * and TextButtonGuardar. The constructor fetches the VAT type list for the parent's company, and
 * TipoIva maps between that list and the entity's TipoIvaId.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class ProductoOrServicioFormViewModel : ViewModelBase
    {
        readonly ProductosAndServiciosViewModel ProductosAndServiciosViewModel;

        readonly EmpresaProducto EmpresaProducto;

        /// <summary>
        /// Fixed at construction by whether an EmpresaProducto was supplied.
        /// </summary>
        bool IsNew { get; set; }

        public ProductoOrServicioFormViewModel(ProductosAndServiciosViewModel ProductosAndServiciosViewModel, EmpresaProducto EmpresaProducto = null)
        {

            this.ProductosAndServiciosViewModel = ProductosAndServiciosViewModel;

            if (EmpresaProducto == null)
            {
                this.EmpresaProducto = new EmpresaProducto();
                Titulo = "Nuevo producto o servicio";
                IsNew = true;
            }
            else
            {
                this.EmpresaProducto = EmpresaProducto;
                Titulo = "Editar producto o servicio";
                IsNew = false;
            }

            // The VAT list is fetched inside the constructor. The call returns the list directly,
            // so building the view model waits for it.
            ColeccionWebService coleccionWebService = new ColeccionWebService();
            TiposDeIva = coleccionWebService.GetListTiposDeIva(ProductosAndServiciosViewModel.EmpresaId);

        }

        private string _Titulo;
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

        private List<TipoIva> _TiposDeIva;
        public List<TipoIva> TiposDeIva
        {
            get
            {
                return _TiposDeIva;
            }
            set
            {
                _TiposDeIva = value;
                RaisePropertyChanged("TiposDeIva");
            }
        }


        /// <summary>
        /// The getter ignores _TipoIva and searches TiposDeIva for the entry whose Id equals
        /// EmpresaProducto.TipoIvaId, returning null when none matches. For example, a new entity
        /// with TipoIvaId 0 and a list without Id 0 gives null. The setter writes the chosen Id
        /// back to the entity, or 0 for null, so the getter then finds that same entry again.
        /// </summary>
        private TipoIva _TipoIva;
        public TipoIva TipoIva
        {
            get
            {

                foreach (TipoIva o in TiposDeIva)
                {
                    if (o.Id.Equals(EmpresaProducto.TipoIvaId))
                    {
                        return o;
                    }
                }

                return null;
            }
            set
            {
                _TipoIva = value;
                if (value != null)
                {
                    EmpresaProducto.TipoIvaId = _TipoIva.Id;
                }
                else
                {
                    EmpresaProducto.TipoIvaId = 0;
                }
                RaisePropertyChanged("TipoIva");
            }
        }

        public int Codigo
        {
            get
            {
                return EmpresaProducto.Codigo;
            }
        }

        public string TextButtonGuardar
        {
            get
            {
                if (IsNew)
                {
                    return "Agregar nueva cuenta";
                }

                return "Guardar cambios";
            }
        }

    }
}
