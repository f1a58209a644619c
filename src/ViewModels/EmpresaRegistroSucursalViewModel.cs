/*
 * Wraps one Sucursal for a list row and exposes its commercial name, an active flag as text, and
 * two commands. Editing pushes the form page with the parent list view model and this Sucursal.
 * Token regeneration first asks for confirmation. It then shows a loading dialog and posts the
 * SucursalId and the session's security token as JSON to a web service. It ends with an alert
 * built from the service's result, or with a generic apology when the status is not 200 or
 * anything throws.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using Fenroza.ViewModels.Lib;
using Fenroza.Lib.Model;
using System.Threading.Tasks;
using Fenroza.Views;
using Acr.UserDialogs;

namespace Fenroza.ViewModels
{
    public class EmpresaRegistroSucursalViewModel : ViewModelBase
    {
        EmpresaRegistroSucursalesViewModel EmpresaRegistroSucursalesViewModel;
        Sucursal Sucursal;

        public EmpresaRegistroSucursalViewModel(INavigation navigation, EmpresaRegistroSucursalesViewModel EmpresaRegistroSucursalesViewModel, Sucursal sucursal)
        {
            Navigation = navigation;
            this.EmpresaRegistroSucursalesViewModel = EmpresaRegistroSucursalesViewModel;
            Sucursal = sucursal;
        }

        public string NombreComercial
        {
            get
            {
                return Sucursal.NombreComercial;
            }
            set
            {
                // The value is written into the wrapped model, and the notification lets bound
                // views re-read the getter.
                Sucursal.NombreComercial = value;
                RaisePropertyChanged("NombreComercial");
            }
        }

        public string TextIsActiva
        {
            get
            {
                return "Activa: " + (Sucursal.IsActiva ? "Si" : "No"); 
            }
        }

        public bool IsVisibleGenerarNuevoTokenDeSincronzacion
        {
            get
            {
                // A SucursalId of 0 hides the token option. Any other value, negatives included,
                // shows it.
                if(Sucursal.SucursalId == 0)
                {
                    return false;
                }
                return true;
            }
        }

        #region CommandEditarSucursal
        public ICommand CommandEditarSucursal { get { return new DelegateCommand(async () => { await EditarSucursalAsync(); }); } }
        public async Task EditarSucursalAsync()
        {
            await Navigation.PushAsync(new EmpresaRegistroFormSucursalPage(EmpresaRegistroSucursalesViewModel, Sucursal));
        }
        #endregion

        #region CommandGenerarNuevoTokenDeSincronizacion
        public ICommand CommandGenerarNuevoTokenDeSincronizacion { get { return new DelegateCommand(async () => { await GenerarNuevoTokenDeSincronizacionAsync(); }); } }
        public async Task GenerarNuevoTokenDeSincronizacionAsync()
        {
            bool result = await Application.Current.MainPage.DisplayAlert("Envio de nuevo token", "¿Realmente desea que le generemos un nuevo token de sincronización?", "Si", "No");

            // Answering "No" ends the method without any request or dialog.
            if (result)
            {
                UserDialogs.Instance.ShowLoading("Por favor, espere...!");
                try
                {
                    Fenroza.Lib.WebServices.Base.WebService webService = new Fenroza.Lib.WebServices.Base.WebService("console/generarNuevoTokenDeSincronizacion.php");
                    // Both parameters are added before the send, so the request carries the branch
                    // id together with the session token.
                    webService.AddParametroJson("SucursalId", Sucursal.SucursalId);
                    webService.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                    await webService.SendPostJsonAsync();
                    // The loading dialog is hidden before any alert appears, on both the 200 path
                    // and the non-200 path.
                    UserDialogs.Instance.HideLoading();
                    if (webService.StatusCodeIs200())
                    {
                        var resultado = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoWebService>(webService.GetHttpRespuesta().Content);
                        // The service's own Mensaje is shown either way. The flag only picks the
                        // title, "Exito" or "Disculpa".
                        if (resultado.IsOperacionExitosa)
                        {
                            await Application.Current.MainPage.DisplayAlert("Exito", resultado.Mensaje, "Aceptar");
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Disculpa", resultado.Mensaje, "Aceptar");
                        }
                    }
                    else
                    {
                        // Any status other than 200 gets this fixed message, and the body is not
                        // read.
                        await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                    }
                }
                catch (Exception ex)
                {
                    // The catch hides the loading dialog as well, because the send can throw
                    // before the hide inside the try runs. A failure while deserializing lands
                    // here too and gets the same generic message.
                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.DisplayAlert("Disculpa", "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.", "Aceptar");
                }
            }
        }
        #endregion
    }
}
