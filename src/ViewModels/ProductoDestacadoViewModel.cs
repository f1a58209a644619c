/*
 * Holds display values for a featured-product card as plain notifying properties, each setter
 * storing its value and raising PropertyChanged under its own name. Nothing here derives one value
 * from another, so whoever fills the properties must keep the related ones consistent. The
 * constructor creates the command that is exposed for viewing the product in branches.
 */
using System;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Clases;


namespace Fenroza.ViewModels
{
    /// <summary>
    /// Unlike ProductoBuscadoViewModel, this class keeps its own copies of each value rather than
    /// reading through a record.
    /// </summary>
    public class ProductoDestacadoViewModel : ViewModelBase
    {

        private bool _IsVisibleProductoDestacado;
        public bool IsVisibleProductoDestacado
        {
            get { return _IsVisibleProductoDestacado; }
            set
            {
                _IsVisibleProductoDestacado = value;
                RaisePropertyChanged("IsVisibleProductoDestacado");
            }
        }


        private string _SourceFoto;

        public string SourceFoto
        {
            get { return _SourceFoto; }
            set
            {
                _SourceFoto = value;
                RaisePropertyChanged("SourceFoto");
            }
        }

        private bool _IsVisibleFotoDelProducto;

        /// <summary>
        /// Set independently of SourceFoto; nothing here links the two.
        /// </summary>
        public bool IsVisibleFotoDelProducto
        {
            get { return _IsVisibleFotoDelProducto; }
            set
            {
                _IsVisibleFotoDelProducto = value;
                RaisePropertyChanged("IsVisibleFotoDelProducto");
            }
        }


        private string _Nombre;

        public string Nombre
        {
            get { return _Nombre; }
            set
            {
                _Nombre = value;
                RaisePropertyChanged("Nombre");
            }
        }

     
        private bool _IsVisibleHashtags;

        public bool IsVisibleHashtags
        {
            get { return _IsVisibleHashtags; }
            set
            {
                _IsVisibleHashtags = value;
                RaisePropertyChanged("IsVisibleHashtags");
            }
        }

        private string _PrecioAndStockCondicionadoConUserSesion;

        /// <summary>
        /// Stores whatever text it is given; no formatting or price check happens here.
        /// </summary>
        public string PrecioAndStockCondicionadoConUserSesion
        {
            get { return _PrecioAndStockCondicionadoConUserSesion; }
            set
            {
                _PrecioAndStockCondicionadoConUserSesion = value;
                RaisePropertyChanged("PrecioAndStockCondicionadoConUserSesion");

            }
        }
        /// <summary>
        /// Created once in the constructor, so every binding receives the same command instance.
        /// </summary>
        public ICommand VisualizarProductoEnSucursalesCommand { get; }
        public ProductoDestacadoViewModel(ProductoBuscado productoBuscado)
        {
            VisualizarProductoEnSucursalesCommand = new DelegateCommand(async () =>
            {
                await VisualizarProductoEnSucursalesAsync();
            });
        }

        private async Task VisualizarProductoEnSucursalesAsync()
        {
        }

    }
}
