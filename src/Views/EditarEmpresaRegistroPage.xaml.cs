/*
 * Reuses the company registration page to edit an existing registration. The constructor shows a
 * loading indicator. Each appearance builds the view model once from the current company and its
 * stored registration data, and from the second appearance on saves the photo and colour settings.
 * It then redisplays those settings and hides the indicator.
 */
using Acr.UserDialogs;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Forms;

namespace Fenroza.Views
{
    public class EditarEmpresaRegistroPage: EmpresaRegistroPage
    {
        /// <summary>
        /// Counts the OnAppearing calls, so the first appearance can be told apart from later ones.
        /// </summary>
        int ContOnAppearing { get; set; }
        public EditarEmpresaRegistroPage()
        {
            UserDialogs.Instance.ShowLoading();
            Current = this;
            ContOnAppearing = 0;
            Title = "Modificar registro de empresa";
        }

        protected override void OnAppearing()
        {
            if(vm==null){
               // Only runs on the first appearance. Later appearances keep the same view model and
               // its edits.
               vm = new  EmpresaRegistroViewModel(Navigation, WebService.Empresa, new DatosDeRegitroDeEmpresaActualWebService().Obtener());
                BindingContext = vm;
            }

            ContOnAppearing++;
            // The count is 1 on first display, so nothing is saved. On a return to the page the
            // count is 2 or more, so the current settings are saved into WebService.Empresa before
            // they are redisplayed.
            if (ContOnAppearing > 1) {
                vm.GuardarConfiguracionActualDeFotosAndColores(WebService.Empresa);
            }

            if (WebService.IsMultiEmpresas)
            {
                TiendaOnlineViewModel.Current.IsMultiEmpresas = false;
            }

            vm.VisualizarConfiguracionDeFotosAndColores();
            // Pairs with the ShowLoading call in the constructor.
            UserDialogs.Instance.HideLoading();
        }

        internal void ReloadGrupos()
        {
     
        }
    }
}
