/*
 * Page for registering a new business, backed by an EmpresaRegistroViewModel built from
 * WebService.Empresa on the first OnAppearing. Each appearance displays the view model's photo and
 * color configuration, and each disappearance calls RetornarConfiguracionDeFotosAndColores. In
 * multi-company mode the page clears TiendaOnlineViewModel.Current.IsMultiEmpresas while shown and
 * sets it back on leaving. A new registration is saved to storage both on disappearing and on the
 * back button.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.OpenWhatsApp;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroPage : ContentPage
    {
        /// <summary>
        /// Points at the most recently constructed page.
        /// </summary>
        public static EmpresaRegistroPage Current;
        public EmpresaRegistroViewModel vm;
        private int ContOnAppearing { get; set; }
        public EmpresaRegistroPage()
        {
            Current = this;
            InitializeComponent();
            ContOnAppearing = 0;

            this.Title = "Registro de nueva empresa o negocio";
        }

        protected override void OnAppearing()
        {
            if (vm == null)
            {
                UserDialogs.Instance.ShowLoading("Cargando formulario...!");

                vm = new EmpresaRegistroViewModel(Navigation, WebService.Empresa, null);
                BindingContext = vm;

                UserDialogs.Instance.HideLoading();
            }

            // The first appearance skips saving, so GuardarConfiguracionActualDeFotosAndColores
            // runs only from the second appearance onward.
            ContOnAppearing += 1;
            if (ContOnAppearing > 1)
            {
                vm.GuardarConfiguracionActualDeFotosAndColores(WebService.Empresa);
            }

            if (WebService.IsMultiEmpresas)
            {
                TiendaOnlineViewModel.Current.IsMultiEmpresas = false;
            }

            vm.VisualizarConfiguracionDeFotosAndColores();
        }

        protected override void OnDisappearing()
        {
            // This local shadows the field and reads the view model from BindingContext.
            var vm = this.BindingContext as EmpresaRegistroViewModel;
            vm.RetornarConfiguracionDeFotosAndColores();

            if (WebService.IsMultiEmpresas)
            {
                TiendaOnlineViewModel.Current.IsMultiEmpresas = true;
            }

            if (vm.IsNuevoRegistro)
            {
                vm.GuardarRegistroDeEmpresaEnElStorage();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (vm.IsNuevoRegistro)
            {
                vm.GuardarRegistroDeEmpresaEnElStorage();
            }
            // Returning false lets the default back navigation proceed.
            return false;
        }

        internal void ReloadGrupos()
        {
        }
    }
}
