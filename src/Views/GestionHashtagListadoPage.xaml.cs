/*
 * Shows the hashtag list for the company in WebService.Empresa. The view model gets the page as
 * IViewModel, so it can reach its navigation and its ReloadVista. ReloadVista rebuilds the list's
 * rows from the view model's Hashtags.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionHashtagListadoPage : ContentPage, IViewModel
    {
        // ===============================================================================
        // ATRIBUTOS
        // ===============================================================================
        private bool IsCargado;

        // ===============================================================================
        // CONSTRUCTORES
        // ===============================================================================
        public GestionHashtagListadoPage()
        {
            // The page passes itself so its view model can call back into it.
            BindingContext = new GestionHashtagListadoViewModel(this, WebService.Empresa);
            InitializeComponent();
        }

        // ===============================================================================
        // MÉTODOS
        // ===============================================================================

        protected override void OnAppearing()
        {
            // OnAppearing runs each time the page shows again, such as on return from a pushed
            // page; the flag keeps the query to the first time.
            if (!IsCargado)
            {
                (BindingContext as GestionHashtagListadoViewModel).ConsultarListado();

                IsCargado = true;
            }
        }

        public INavigation GetNavigation()
        {
            return Navigation;
        }

        public void ReloadVista()
        {
            GestionHashtagListadoViewModel vm = BindingContext as GestionHashtagListadoViewModel;

            // Clearing first stops repeated reloads from adding duplicate rows.
            hashtags.Children.Clear();

            foreach (Hashtag h in vm.Hashtags)
            {
                // Each row gets the shared view model together with its own hashtag.
                hashtags.Children.Add(new GestionHashtagView(vm, h));
            }
        }
    }
}
