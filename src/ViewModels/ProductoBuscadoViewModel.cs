/*
 * Wraps one ProductoBuscado record for data binding. Most properties read straight from that
 * record; the visibility flags, price text, hashtag text and colours are computed from it and from
 * UserSesion.userSesion's permissions on every get. Setters that write back to the record raise
 * PropertyChanged for themselves and for every property derived from them, so bound views re-read
 * the computed values. Commands either push a detail page that receives this view model, or post
 * to web services to change the featured and favourite state. On success those calls also update
 * TiendaOnlineViewModel.Current, and a share link, once fetched, is cached in dynamicLink for
 * later shares.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using Fenroza.Lib.Clases;
using Fenroza.Lib.DinamicLink.Base;
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Fenroza.ViewModels
{
    public class ProductoBuscadoViewModel : ViewModelBase, IEfectOpacity
    {
        /// <summary>
        /// The record behind almost every property below; it is assigned only in the constructors
        /// and never replaced afterwards.
        /// </summary>
        ProductoBuscado productoBuscado;
        int _WidthFotoDelProducto;
        /// <summary>
        /// Cached share link. It stays null until CompartirProductoAsync gets a successful reply,
        /// after which the service is not called again for this instance.
        /// </summary>
        DynamicLink dynamicLink;
        /// <summary>
        /// Backing value for ValueOpacity; both constructors start it at 1.
        /// </summary>
        decimal _ValueOpacity;
        
        /// <summary>
        /// Backing field for AlturaFoto. Because it is public, code that writes the field directly
        /// skips the change notification that the property raises.
        /// </summary>
        public double _AlturaFoto;

        /// <summary>
        /// Starts with an empty record. SourceFoto is never assigned here, so WidthFotoDelProducto
        /// keeps its default of 0 and Id is 0, which blocks VisualizarProductoEnSucursalesAsync.
        /// </summary>
        public ProductoBuscadoViewModel()
        {
            productoBuscado = new ProductoBuscado();
            ValueOpacity = decimal.One;
        }

        /// <summary>
        /// Hands this instance to EfectoOpacity as its IEfectOpacity target, which works through
        /// ValueOpacity, and waits for the effect to finish. Because the method returns void,
        /// callers cannot await it or observe its exceptions.
        /// </summary>
        public async void AplicarEfectOpacityAsync()
        {
            EfectoOpacity efect = new EfectoOpacity(this);
            await efect.AplicarEfect();
        }

        public ProductoBuscadoViewModel(ProductoBuscado productoBuscado)
        {
            this.productoBuscado = productoBuscado;
            ValueOpacity = decimal.One;
            dynamicLink = null;
            // Assigning the record's own photo back through the setter is what sets
            // WidthFotoDelProducto to 0 or 100 and raises IsVisibleFotoDelProducto, so the card's
            // layout matches the photo from the start.
            SourceFoto = productoBuscado.SourceFoto;
        }
    


        public decimal ValueOpacity
        {
            get
            {
                return _ValueOpacity;
            }

            set
            {
                _ValueOpacity = value;
                RaisePropertyChanged("ValueOpacity");
            }
        }

        /// <summary>
        /// Re-raises every property whose getter reads UserSesion.userSesion. Those getters read
        /// the session on each call, so this call alone refreshes them after a login or logout, and
        /// no stored state changes.
        /// </summary>
        public void RaisePropertyChangedConUserSesion()
        {
            RaisePropertyChanged("IsVisibleIconoDeFavorito");
            RaisePropertyChanged("IconAwesomeGestionDeHashtag");
            RaisePropertyChanged("IconAwesomeGestionFotoDelProducto");
            RaisePropertyChanged("IsvisibleGestionProductoDestacado");
            RaisePropertyChanged("IsPrecioVisible");
            RaisePropertyChanged("PrecioAndStockCondicionadoConUserSesion");
        }

        public double AlturaFoto
        {
            get
            {
                return _AlturaFoto;
            }

            set
            {
                _AlturaFoto = value;
                RaisePropertyChanged("AlturaFoto");
            }
        }



        /// <summary>
        /// A quarter of the main display width in the units DeviceDisplay reports, e.g. a width of
        /// 1080 gives 1080 / 2 / 2 = 270. It is read-only and raises no notification.
        /// </summary>
        public double HeightFoto
        {
            get
            {
                return (DeviceDisplay.MainDisplayInfo.Width / 2 / 2);
            }
        }

        /// <summary>
        /// True only for two or more photos; a null list or a single photo gives false.
        /// </summary>
        public bool IsVariasFotos
        {
            get
            {
                if (productoBuscado.Fotos != null)
                {
                    if (productoBuscado.Fotos.Count > 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsVisibleRequisitos
        {
            get
            {
                if (!string.IsNullOrEmpty(productoBuscado.Requisitos))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True when the record carries at least one hashtag name.
        /// </summary>
        public bool IsVisibleHashtags
        {
            get
            {
                if (productoBuscado.NombresDeHashtag.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string Requisitos
        {
            get
            {
                return productoBuscado.Requisitos;
            }
        }

        /// <summary>
        /// Returns the same flag as IsProductoDestacado. The IsProductoDestacado setter raises this
        /// name as well.
        /// </summary>
        public bool IsVisibleProductoDestacado
        {
            get
            {
                return productoBuscado.IsProductoDestacado;
            }
        }

        public bool IsProductoDestacado
        {
            get
            {
                return productoBuscado.IsProductoDestacado;
            }

            // Also raises BackgroundColor and IsVisibleProductoDestacado, because both are
            // computed from this flag.
            set
            {
                productoBuscado.IsProductoDestacado = value;
                RaisePropertyChanged("IsProductoDestacado");
                RaisePropertyChanged("BackgroundColor");
                RaisePropertyChanged("IsVisibleProductoDestacado");
            }
        }

        public List<Foto> Fotos
        {
            get
            {
                return productoBuscado.Fotos;
            }
        }

        public string Descripcion
        {
            get
            {
                return productoBuscado.Descripcion;
            }
        }
        public bool IsDescripcion
        {
            get
            {
                if (!string.IsNullOrEmpty(productoBuscado.Descripcion))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Every read of this property builds a new DelegateCommand, and the same holds for the
        /// other command properties in this class.
        /// </summary>
        public ICommand VisualizarProductoEnSucursalesCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await VisualizarProductoEnSucursalesAsync();
                });
            }
        }

        /// <summary>
        /// Does nothing for Id 0, such as the empty record from the parameterless constructor.
        /// Otherwise it pushes ProductoEnSucursalesContent with this view model.
        /// </summary>
        public async Task VisualizarProductoEnSucursalesAsync()
        {
            if (productoBuscado.Id!=0)
            {
                ProductoEnSucursalesContent productoEnSucursalesContent = new ProductoEnSucursalesContent(this);
                await Application.Current.MainPage.Navigation.PushAsync(productoEnSucursalesContent);
            }
           
        }



        public ICommand ConfirmarAgregarOrQuitarProductoDestacadoCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await ConfirmarAgregarOrQuitarProductoDestacadoAsync();
                });
            }
        }

        /// <summary>
        /// Chooses by the current flag: a featured product goes to the removal confirmation, any
        /// other to the add confirmation. The result is true only when the server confirmed the
        /// change.
        /// </summary>
        public async Task<bool> ConfirmarAgregarOrQuitarProductoDestacadoAsync()
        {
            if (IsProductoDestacado)
            {
                return await ConfirmarQuitarProductoDestacadoAsync();
            }
            else
            {
                return await ConfirmarAgregarProductoDestacadoAsync();
            }
        }


        public ICommand ConfirmarQuitarProductoDestacadoCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await ConfirmarQuitarProductoDestacadoAsync();
                });
            }
        }

        /// <summary>
        /// Asks for a yes/no confirmation, then posts the session token, both company ids and the
        /// product code. Only a 200 reply with IsOperacionExitosa set flips the flag, adds this
        /// view model to TiendaOnlineViewModel.Current's featured list and shows the server's
        /// message. A non-200 reply or any exception shows the apology alert. A 200 reply with
        /// IsOperacionExitosa false returns false silently. Answering No clears
        /// IsEjecutarNextCommand.
        /// </summary>
        public async Task<bool> ConfirmarAgregarProductoDestacadoAsync()
        {
            bool valueReturn = false;
            if (await Application.Current.MainPage.DisplayAlert("¿Destacar el producto? " + productoBuscado.Nombre + "?", "Presione Si para confirmar o de lo contrario presione No", "Si", "No"))
            {
                try
                {
                    WebService webService = new WebService("console/agregarProductoDestacado.php");
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId.ToString());
                    webService.AddParametroJson("Codigo", productoBuscado.Codigo.ToString());
                    await webService.SendPostJsonAsync();
                    if (webService.StatusCodeIs200())
                    {
                        ResultadoWebService resultadoWebService = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        if (resultadoWebService.IsOperacionExitosa)
                        {
                            IsProductoDestacado = true;
                            valueReturn = true;
                            TiendaOnlineViewModel.Current.AddProductoDestacado(this);
                            await Application.Current.MainPage.DisplayAlert("Exito", resultadoWebService.Mensaje, "Aceptar");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }

            }
            else
            {
                IsEjecutarNextCommand = false;
            }
            // Raised on every path, including No and failures, so bound controls re-read the
            // record's actual value even when nothing changed.
            RaisePropertyChanged("IsProductoDestacado");
            RaisePropertyChanged("IsVisibleProductoDestacado");

            return valueReturn;
        }

        /// <summary>
        /// Mirror of ConfirmarAgregarProductoDestacadoAsync against the removal endpoint. On
        /// success it clears the flag and calls DeleteProductoDestacado(this) instead.
        /// </summary>
        public async Task<bool> ConfirmarQuitarProductoDestacadoAsync()
        {
            bool valueReturn = false;
            if (await Application.Current.MainPage.DisplayAlert("¿Dejar de destacar? " + productoBuscado.Nombre + "?", "Presione Si para confirmar o de lo contrario presione No", "Si", "No"))
            {
                try
                {
                    WebService webService = new WebService("console/quitarProductoDestacado.php");
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("EmpresaGrupoId", WebService.EmpresaGrupoId.ToString());
                    webService.AddParametroJson("Codigo", productoBuscado.Codigo.ToString());
                    await webService.SendPostJsonAsync();
                    if (webService.StatusCodeIs200())
                    {
                        ResultadoWebService resultadoWebService = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        if (resultadoWebService.IsOperacionExitosa)
                        {
                            IsProductoDestacado = false;
                            valueReturn = true;
                            TiendaOnlineViewModel.Current.DeleteProductoDestacado(this);
                            await Application.Current.MainPage.DisplayAlert("Exito", resultadoWebService.Mensaje, "Aceptar");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }

            }
            else
            {
                IsEjecutarNextCommand = false;
            }
            // As in the add method, these notifications run on every path so the view resyncs with
            // the record.
            RaisePropertyChanged("IsProductoDestacado");
            RaisePropertyChanged("IsVisibleProductoDestacado");
            return valueReturn;
        }

        /// <summary>
        /// A count of zero or below hides the similar-products section.
        /// </summary>
        public bool IsVisibleSimilares
        {
            get
            {
                if (productoBuscado.CantSimilares <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A featured product uses the record's DestacadoColor, or "Yellow" when that is null or
        /// empty; any other product uses "White".
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                if (IsProductoDestacado)
                {
                    if (!string.IsNullOrEmpty(productoBuscado.DestacadoColor))
                    {
                        return productoBuscado.DestacadoColor;
                    }
                    else
                    {
                        return "Yellow";
                    }
                }
                else
                {
                    return "White";
                }
            }
            // Ignores the assigned value and only raises the notification, so the getter's
            // computed colour is always what bindings see.
            set
            {
                RaisePropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// "Orange" for a favourite and "Gray" otherwise. The IsProductoFavorito setter raises this
        /// name so the icon recolours.
        /// </summary>
        public string TextColorIconoFavorito
        {
            get
            {
                if (!productoBuscado.IsProductoFavorito)
                {
                    return "Gray";
                }
                return "Orange";
            }
        }

        /// <summary>
        /// Yields an empty string when Precio is 0 or below, and IsPrecioVisible relies on that
        /// emptiness. For example, 1234.5 gives the currency symbol, a space and "1,234.50" under a
        /// culture that uses commas for grouping, since N2 follows the current culture.
        /// </summary>
        string GetPrecioAndStockCondicionadoConUserSesion()
        {
            string text = "";
            if (productoBuscado.Precio > 0)
            {
                text += WebService.SimboloMostrarPrecioMoneda + " " + productoBuscado.Precio.ToString("N2");
            }
            return text;
        }

        public string Nombre
        {
            get
            {
                return productoBuscado.Nombre;
            }
        }

        public string PrecioAndStockCondicionadoConUserSesion
        {
            get
            {
                return GetPrecioAndStockCondicionadoConUserSesion();
            }
        }

        public string ImagenDeStock
        {
            get
            {
                return productoBuscado.ImagenDeStock;
            }
        }

        /// <summary>
        /// Prefixes each name with "#" and separates them with single spaces, e.g. ["a", "b"] gives
        /// "#a #b"; an empty list gives "".
        /// </summary>
        public string NombresDeHashtagTexto
        {
            get
            {
                string text = "";
                foreach (string nombre in productoBuscado.NombresDeHashtag)
                {
                    if (text != "")
                    {
                        text = text + " ";
                    }
                    text = text + "#" + nombre;
                }

                return text;
            }
        }

        /// <summary>
        /// e.g. a count of 3 gives "Similares: 3"; a count of zero or below gives "".
        /// </summary>
        public string CantProductosSimilares
        {
            get
            {
                string text = "";
                if (productoBuscado.CantSimilares > 0)
                {
                    text = "Similares: " + productoBuscado.CantSimilares;
                }

                return text;
            }
        }

        /// <summary>
        /// The IconAwesome* properties return one character built from a fixed code point. The
        /// conditional ones return "" when their condition fails, so the icon renders as nothing.
        /// </summary>
        public string IconAwesomeIsFavorito
        {
            get
            {
                return Char.ConvertFromUtf32(0xF005);
            }
        }

        public string IconAwesomeIsRequisitos
        {
            get
            {
                if (!string.IsNullOrEmpty(productoBuscado.Requisitos))
                {
                    return Char.ConvertFromUtf32(0xF071);
                }
                return "";
            }
        }

        /// <summary>
        /// Depends on the session's hashtag permission; RaisePropertyChangedConUserSesion refreshes
        /// it.
        /// </summary>
        public string IconAwesomeGestionDeHashtag
        {
            get
            {
                if (UserSesion.userSesion.IsPermisoGestionDeHashtag())
                {
                    return Char.ConvertFromUtf32(0xF292);
                }
                return "";
            }
        }

        public string IconAwesomeGestionFotoDelProducto
        {
            get
            {
                if (UserSesion.userSesion.IsPermisoGestionDeFotosDeProductos())
                {
                    return Char.ConvertFromUtf32(0xF1C5);
                }
                return "";
            }
        }

        public string IconAwesomeMapMarker
        {
            get
            {
                return Char.ConvertFromUtf32(0xf041);
            }
        }

        /// <summary>
        /// Set only through the SourceFoto setter, to 0 without a photo and 100 with one.
        /// </summary>
        public int WidthFotoDelProducto
        {
            get
            {
                return _WidthFotoDelProducto;
            }

            set
            {
                _WidthFotoDelProducto = value;
                RaisePropertyChanged("WidthFotoDelProducto");
            }
        }

        /// <summary>
        /// Computed from SourceFoto. The setter ignores its value and only raises the notification,
        /// which the SourceFoto setter uses to trigger a re-read.
        /// </summary>
        public bool IsVisibleFotoDelProducto
        {
            get
            {
                if (!string.IsNullOrEmpty(SourceFoto))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                RaisePropertyChanged("IsVisibleFotoDelProducto");
            }
        }

        /// <summary>
        /// Hidden for guest sessions.
        /// </summary>
        public bool IsVisibleIconoDeFavorito
        {
            get
            {
                if (!UserSesion.userSesion.IsInvitado)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsvisibleGestionProductoDestacado
        {
            get
            {
                if (!UserSesion.userSesion.IsPermisoGestionProductosDestacados())
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Needs a non-guest session and a non-empty price text, so a zero price hides the price
        /// even for a signed-in user.
        /// </summary>
        public bool IsPrecioVisible
        {
            get
            {
                if (!UserSesion.userSesion.IsInvitado)
                {
                    if (!string.IsNullOrEmpty(PrecioAndStockCondicionadoConUserSesion))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        public string SourceFoto
        {
            get
            {
                return productoBuscado.SourceFoto;
            }

            // A null or empty photo collapses the image to width 0 and hides it; any other value
            // gives width 100 and shows it. SourceFoto itself is raised last.
            set
            {
                productoBuscado.SourceFoto = value;
                if (string.IsNullOrEmpty(productoBuscado.SourceFoto))
                {
                    WidthFotoDelProducto = 0;
                    IsVisibleFotoDelProducto = false;
                }
                else
                {
                    WidthFotoDelProducto = 100;
                    IsVisibleFotoDelProducto = true;
                }
                RaisePropertyChanged("SourceFoto");
            }
        }

        public string Codigo
        {
            get
            {
                return productoBuscado.Codigo;
            }
        }

        public bool IsProductoFavorito
        {
            get
            {
                return productoBuscado.IsProductoFavorito;
            }
            // Also raises TextColorIconoFavorito so the icon colour follows the flag.
            set
            {
                productoBuscado.IsProductoFavorito = value;
                RaisePropertyChanged("IsProductoFavorito");
                RaisePropertyChanged("TextColorIconoFavorito");
            }
        }

        public ICommand GestionarFotoDelProductoCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await GestionarFotoDelProductoAsync();
                });
            }
        }

        /// <summary>
        /// Passes this view model to the page it pushes and always returns true once the push
        /// completes.
        /// </summary>
        async Task<bool> GestionarFotoDelProductoAsync()
        {
            GestionFotoDelProductoContent gestionFotoDelProductoContent = new GestionFotoDelProductoContent(this);
            await Application.Current.MainPage.Navigation.PushAsync(gestionFotoDelProductoContent);
            return true;
        }

        public ICommand GestionarHashtagsDelProductoCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await GestionarHashtagsDelProductoAsync();
                });
            }
        }
        /// <summary>
        /// Like GestionarFotoDelProductoAsync, hands this view model to the hashtag page and always
        /// returns true.
        /// </summary>
        async Task<bool> GestionarHashtagsDelProductoAsync()
        {
            HashtagDelProductoPage hashtagDelProductoPage = new HashtagDelProductoPage(this);
            await Application.Current.MainPage.Navigation.PushAsync(hashtagDelProductoPage);
            return true;
        }


        public ICommand AgregarOrQuitarFavoritoCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await InvertirIsProductoFavorito();
                });
            }
        }

        /// <summary>
        /// Exposes the underlying record itself, not a copy made here.
        /// </summary>
        public ProductoBuscado ProductoBuscado
        {
            get
            {
                return productoBuscado;
            }
        }

        public List<ProductoBuscadoSucursal> Sucursales
        {
            get
            {
                return productoBuscado.Sucursales;
            }
        }
        /// <summary>
        /// Flips IsProductoFavorito first, so the icon changes before the request, and then picks
        /// the endpoint from the new value: true adds a favourite, false removes one. An exception
        /// flips the flag back and returns false. A reply with IsOperacionExitosa false returns
        /// false without flipping back. The HTTP status is not checked before deserialising.
        /// </summary>
        internal async Task<bool> InvertirIsProductoFavorito()
        {
            bool valueReturn = false;
            string linkWS = "fenroza/";
            IsProductoFavorito = !IsProductoFavorito;
            if (IsProductoFavorito)
            {
                linkWS = linkWS + "agregarProductoFavorito.php";
            }
            else
            {
                linkWS = linkWS + "quitarProductoDeFavoritos.php";
            }
            WebService webService = new WebService(linkWS);
            webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
            webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
            webService.AddParametroJson("Codigo", productoBuscado.Codigo.ToString());
            try
            {
                await webService.SendPostJsonAsync();
                ResultadoWebService resultadoWebService = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                valueReturn = resultadoWebService.IsOperacionExitosa;
            }
            catch (Exception ex)
            {
                IsProductoFavorito = !IsProductoFavorito;
                valueReturn = false;
            }
            // On success, asks TiendaOnlineViewModel.Current to update the favourite icon of
            // featured entries that have the same code.
            if (valueReturn)
            {
                TiendaOnlineViewModel.Current.ActualizarVistaDeIconoDeFavoritoEnProductosDestacados(productoBuscado.Codigo, IsProductoFavorito);
            }


            return valueReturn;
        }

        public ICommand VisualizarSucursalesEnGoogleMapCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await  VisualizarSucursalesEnGoogleMapAsync();
                });
            }
        }

        /// <summary>
        /// Adds one pin per branch and centres the map on the coordinates of the last branch in the
        /// list, passing 1 as the third argument. With no branches, the map is centred on 0, 0 and
        /// has no pins.
        /// </summary>
        private async Task VisualizarSucursalesEnGoogleMapAsync()
        {
            GoogleMapContent googleMapContent = new GoogleMapContent();
            double latitud = 0;
            double longitud = 0;
            foreach (var item in Sucursales)
            {
                CustomControls.CustomPin customPin = new CustomControls.CustomPin()
                {
                    Type = Xamarin.Forms.Maps.PinType.Place,
                    Position = new Position(item.SucursalLatitud, item.SucursalLongitud),
                    Label = item.SucursalNombre,
                    Address = item.SucursalDireccion
                };
                googleMapContent.AddPin(customPin);
                latitud = item.SucursalLatitud;
                longitud = item.SucursalLongitud;
            }

            googleMapContent.MoveToRegion(latitud, longitud, 1);
            await Application.Current.MainPage.Navigation.PushAsync(googleMapContent);
        }

        /// <summary>
        /// The getter reads through the ProductoBuscado property, which is the same record the
        /// setter writes.
        /// </summary>
        public int HashtagDePortadaId
        {
            get
            {
                return ProductoBuscado.HashtagDePortadaId;
            }
            set
            {
                productoBuscado.HashtagDePortadaId = value;
                RaisePropertyChanged("HashtagDePortadaId");
            }
        }

        public string HashtagDePortadaNombre
        {
            get
            {
                return productoBuscado.HashtagDePortadaNombre;
            }
            set
            {
                productoBuscado.HashtagDePortadaNombre = value;
                RaisePropertyChanged("HashtagDePortadaNombre");
            }
        }

        /// <summary>
        /// Replacing the list raises only NombresDeHashtag. Views bound to NombresDeHashtagTexto or
        /// IsVisibleHashtags need their own notification.
        /// </summary>
        public List<String> NombresDeHashtag
        {
            get
            {
                return productoBuscado.NombresDeHashtag;
            }

            set
            {
                productoBuscado.NombresDeHashtag = value;
                RaisePropertyChanged("NombresDeHashtag");
            }
        }



        public ICommand CommandCompartirProducto
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    await CompartirProductoAsync();
                });
            }
        }

        public decimal PrecioUnitarioDelProducto
        {
            get
            {
                return productoBuscado.Precio;
            }
        }
        /// <summary>
        /// The first successful call fetches the link and caches it in dynamicLink, and later calls
        /// share straight from the cache. A failed or unsuccessful reply leaves dynamicLink null,
        /// so nothing is shared and the next tap asks the service again.
        /// </summary>
        private async Task CompartirProductoAsync()
        {
            try
            {
                if (dynamicLink == null)
                {
                    WebService webService = new WebService("dynamicLink/productoCompartir.php");
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    webService.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());
                    webService.AddParametroJson("Codigo", productoBuscado.Codigo.ToString());
                    await webService.SendPostJsonAsync();
                    if (webService.StatusCodeIs200())
                    {

                        ResultadoDynamicLink resultado = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoDynamicLink>(webService.GetHttpRespuesta().Content);
                        if (resultado.IsOperacionExitosa)
                        {

                            dynamicLink = new DynamicLink()
                            {
                                Uri = resultado.Uri,
                                Title = resultado.Title,
                                Subject = resultado.Subject,
                                Text = resultado.Text

                            };


                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
            }
            // Runs for both a freshly fetched link and a cached one, and opens the platform share
            // sheet with the four fields.
            if (dynamicLink!=null)
            {
                await Share.RequestAsync(new ShareTextRequest
                {
                    Uri = dynamicLink.Uri,
                    Title = dynamicLink.Title,
                    Subject = dynamicLink.Subject,
                    Text = dynamicLink.Text
            });
            }
            

        }

    }
}
