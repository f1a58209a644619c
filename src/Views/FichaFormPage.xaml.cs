/*
 * Xamarin.Forms page for a Ficha form, bound to a FichaFormViewModel built from this page, the
 * list's FichasViewModel and an optional Ficha. It fills the fotosDelProducto container with a
 * photo view tied to that model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using ImageCircle.Forms.Plugin.Abstractions;
using Acr.UserDialogs;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Fenroza.Lib.Interfaces;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaFormPage : ContentPage, IViewModel
    {
        public FichaFormPage(FichasViewModel FichasViewModel, Ficha Ficha = null)
        {
            //Con esto hacemos el data binding dentro de nuestro viewModel y la vista actual
            BindingContext = new FichaFormViewModel(this, FichasViewModel, Ficha);
            InitializeComponent();
            // Runs after InitializeComponent, since fotosDelProducto only exists once the XAML has
            // loaded.
            ReloadVista();
        }

        public INavigation GetNavigation()
        {
            return Navigation;
        }

        public void ReloadVista()
        {
            var model = BindingContext as FichaFormViewModel;
            // Clearing first means each call swaps in a fresh FichaFotosView instead of stacking
            // another one.
            fotosDelProducto.Children.Clear();
            fotosDelProducto.Children.Add(new FichaFotosView(model));
        }
    }
}
