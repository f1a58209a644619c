/*
 * Builds the administrative menu for the signed-in user. LoadItemsDelMenu clears
 * OpcionesAdministrativas and then checks each permission held by UserSesion.userSesion. For each
 * permission granted it appends one MenuDelUsuarioItemViewModel that wraps an ItemMenu with a
 * glyph code, a colour, a label and the target page type. The order of the checks sets the order
 * of the entries: administrative items first, then invoicing and dispatch, then searches, and
 * permission assignment last. The collection is made once in the constructor and is then changed
 * in place.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Lib.Clases;
using Fenroza.Views.InterEmpresas;

namespace Fenroza.ViewModels
{
    public class GestionesAdministrativasViewModel : ViewModelBase
    {
        //Propiedades
        ObservableCollection<MenuDelUsuarioItemViewModel> _OpcionesAdministrativas;
        /// <summary>
        /// The setter replaces the whole collection and raises a notice. LoadItemsDelMenu never
        /// uses it; it works on the existing instance.
        /// </summary>
        public ObservableCollection<MenuDelUsuarioItemViewModel> OpcionesAdministrativas
        {
            get { return _OpcionesAdministrativas; }
            set
            {
                _OpcionesAdministrativas = value;
                RaisePropertyChanged("OpcionesAdministrativas");
            }
        }
        public GestionesAdministrativasViewModel(INavigation navigation)
        {
            Navigation = navigation;
            // Created empty here so that Clear and Add in the loader never meet a null collection.
            OpcionesAdministrativas = new ObservableCollection<MenuDelUsuarioItemViewModel>();   
        }
        /// <summary>
        /// Has no await, so it runs to completion synchronously before the returned task is handed
        /// back.
        /// </summary>
        public async Task LoadItemsDelMenu()
        {
            // An exception stops the loop where it happens. Entries added before it stay in the
            // list and no error is shown.
            try
            {
                // Clearing first lets the loader run again without duplicates. For example, two
                // calls with three permissions granted leave three entries, not six.
                OpcionesAdministrativas.Clear();
                //ITEMS ADMINISTRATIVO
                if (UserSesion.userSesion.IsPermisoGestionDeEdicionDeRegistroDeEmpresa())
                {
                    AddItemGestionDeEdicionDeRegistroDeEmpresa();
                }
                if (UserSesion.userSesion.IsPermisoGestionDeLineasAndSubLineas())
                {
                    AddItemGestionDeLineasAndSubLineas();
                }
                if (UserSesion.userSesion.IsPermisoGestionDeFichas())
                {
                    AddItemGestionDeFichas();
                }
                if (UserSesion.userSesion.IsPermisoGestionDeInventario())
                {
                    AddItemGestionDeInventario();
                }
                if (UserSesion.userSesion.IsPermisoGestionDePedidosRecibidos())
                {
                    AddItemGestionDePedidosRecibidos();
                }
                if (UserSesion.userSesion.IsPermisoGestionDePagosRecibidos())
                {
                    AddItemGestionDePagosRecibidos();
                }
                if (UserSesion.userSesion.IsPermisoGestionDeInterEmpresas())
                {
                    AddItemGestionDeInterEmpresas();
                }
                // Some checks use a dedicated method on the session and others pass a Permiso
                // value to IsPermiso. Each check adds at most one entry.
                if (UserSesion.userSesion.IsPermiso(Permiso.Gestion_de_fotos_de_portada))
                {
                    AddItemGestionDeFotosDePortada();
                }
                if (UserSesion.userSesion.IsPermisoGestionDeHashtag())
                {
                    AddItemGestionDeHashtag();
                }
                if (UserSesion.userSesion.IsPermiso(Permiso.Gestion_de_reclamos_y_sugerencias))
                {
                    AddItemReclamosAndSugerencias();
                }
                //FACTURACION Y DESPACHO
                if (UserSesion.userSesion.IsPermisoPedidosPorFacturar())
                {
                    AddItemGestionDeFacturacionDePedidos();
                }
                if (UserSesion.userSesion.IsPermisoPedidosPorDespachar())
                {
                    AddItemGestionDeDespachosDePedidos();
                }
                //BUSQUEDAS
                if (UserSesion.userSesion.IsPermiso(Permiso.Gestion_de_busquedas_sin_resultados))
                {
                    AddItemGestionDeBusquedasSinResultados();
                }
                //GESTION DE PERMISOS
                if (UserSesion.userSesion.IsPermisoGestionDeAsignacionDePermisos())
                {
                    AddItemGestionDeAsginacionDePermisos();
                }

                // Raises a notice for the property itself, on top of the collection's own notice
                // for each item.
                RaisePropertyChanged("OpcionesAdministrativas");
            }
            catch (Exception e)
            {
                
            }
        }
        /// <summary>
        /// Each AddItem method follows the same shape. It builds an ItemMenu whose TargetType is a
        /// Type, not a page instance, so no page is built here, and then appends the wrapped item
        /// to the end of the list.
        /// </summary>
        private void AddItemGestionDeInterEmpresas()
        {
            // IconAwesome holds a glyph code as text, and the colour is given as a colour name.
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF112",
                IconAwesomeColor = "Black",
                Nombre = "Inter-empresas",
                TargetType = typeof(Views.InterEmpresas.Listado)
            };
            // Comes after the fotos de portada check in LoadItemsDelMenu's order whenever that
            // permission is also granted, since this check runs earlier.
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Added when IsPermisoGestionDePedidosRecibidos holds. It comes right after inventory in
        /// the loader's order.
        /// </summary>
        private void AddItemGestionDePedidosRecibidos()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF07A",
                IconAwesomeColor = "Black",
                Nombre = "Pedidos recibidos",
                TargetType = typeof(Views.PedidosRecibidosPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Added when IsPermisoGestionDePagosRecibidos holds. It always follows the received orders
        /// entry when both are granted.
        /// </summary>
        private void AddItemGestionDePagosRecibidos()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF0D6",
                IconAwesomeColor = "Black",
                Nombre = "Pagos recibidos",
                TargetType = typeof(Views.PagosRecibidosPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// The first entry of the invoicing and dispatch group. It is reached through
        /// IsPermisoPedidosPorFacturar.
        /// </summary>
        private void AddItemGestionDeFacturacionDePedidos()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF02F",
                IconAwesomeColor = "Black",
                Nombre = "Facturar pedidos",
                TargetType = typeof(Views.PedidosPorFacturarPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermisoPedidosPorDespachar. It follows the invoicing entry when both
        /// are granted.
        /// </summary>
        private void AddItemGestionDeDespachosDePedidos()
        {
            ItemMenu itemMenu = new ItemMenu() 
            {
                IconAwesome = "\uF1D8",
                IconAwesomeColor = "Black",
                Nombre = "Despacho de pedidos",
                TargetType = typeof(Views.PedidosPorDespacharPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Builds an entry for PedidosBuscadorPage in the same shape as the others.
        /// </summary>
        private void AddItemGestionDeBuscadorDePedidos()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF002",
                IconAwesomeColor = "Black",
                Nombre = "Buscador de pedidos",
                TargetType = typeof(Views.PedidosBuscadorPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// The first check in LoadItemsDelMenu, so when it is granted this entry heads the list.
        /// </summary>
        private void AddItemGestionDeEdicionDeRegistroDeEmpresa()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF044",
                IconAwesomeColor = "Black",
                Nombre = "Modificar registro de empresa",
                TargetType = typeof(Views.EditarEmpresaRegistroPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Placed second when both it and the company record permission are granted.
        /// </summary>
        private void AddItemGestionDeLineasAndSubLineas()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF03A",
                IconAwesomeColor = "Black",
                Nombre = "Líneas y sub-líneas",
                TargetType = typeof(Views.GestionLineasPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermisoGestionDeFichas, right after lines and sub-lines.
        /// </summary>
        private void AddItemGestionDeFichas()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF15B",
                IconAwesomeColor = "Black",
                Nombre = "Fichas de productos y servicios",
                TargetType = typeof(Views.FichasPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermisoGestionDeInventario. It is placed before received orders and
        /// received payments.
        /// </summary>
        private void AddItemGestionDeInventario()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF290",
                IconAwesomeColor = "Black",
                Nombre = "Inventario de productos y servicios",
                TargetType = typeof(Views.InventarioDeProductosPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Checked last in LoadItemsDelMenu, so when granted this entry always closes the list.
        /// </summary>
        private void AddItemGestionDeAsginacionDePermisos()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF0F4",
                IconAwesomeColor = "Black",
                Nombre = "Asignación de permisos",
                TargetType = typeof(Views.AsignacionDePermisosPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermisoGestionDeHashtag. It sits between fotos de portada and reclamos
        /// y sugerencias.
        /// </summary>
        private void AddItemGestionDeHashtag()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF292",
                IconAwesomeColor = "Black",
                Nombre = "Hashtags de portada",
                TargetType = typeof(Views.GestionHashtagListadoPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermiso with Permiso.Gestion_de_fotos_de_portada rather than a
        /// dedicated method.
        /// </summary>
        private void AddItemGestionDeFotosDePortada()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF03E",
                IconAwesomeColor = "Black",
                Nombre = "Fotos de portada",
                TargetType = typeof(Views.GestionFotosDePortadaPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermiso with Permiso.Gestion_de_reclamos_y_sugerencias. It is the last
        /// of the administrative group before invoicing.
        /// </summary>
        private void AddItemReclamosAndSugerencias()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF075",
                IconAwesomeColor = "Black",
                Nombre = "Reclamos y sugerencias",
                TargetType = typeof(Views.GestionReclamosAndSugerenciasPage)
            };
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }
        /// <summary>
        /// Reached through IsPermiso with Permiso.Gestion_de_busquedas_sin_resultados. Its target
        /// type's name ends in Content, unlike the Page types used by the other entries.
        /// </summary>
        private void AddItemGestionDeBusquedasSinResultados()
        {
            ItemMenu itemMenu = new ItemMenu()
            {
                IconAwesome = "\uF069",
                IconAwesomeColor = "Black",
                Nombre = "Busquedas sin resultados",
                TargetType = typeof(Views.GestionBusquedasSinResultadosContent)
            };
            // Placed just before the permission assignment entry in the final list.
            OpcionesAdministrativas.Add(new MenuDelUsuarioItemViewModel(itemMenu));
        }

    }
}
