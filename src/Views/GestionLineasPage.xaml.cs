/*
 * Page that lists the Linea items of WebService.Empresa: it builds a GestionLineasViewModel,
 * passing itself as the IViewModel, and then renders each Linea through ReloadVista.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionLineasPage : ContentPage, IViewModel {
        public GestionLineasPage() {
            BindingContext = new GestionLineasViewModel(this, WebService.Empresa);
            InitializeComponent();
            // This must follow InitializeComponent, because the `lineas` layout is created by the
            // XAML.
            ReloadVista();
        }

        public INavigation GetNavigation() {
            return Navigation;
        }

        public void ReloadVista() {
            var bindingContext = (BindingContext as GestionLineasViewModel);
            // cargar lineas
            this.lineas.Children.Clear();
            foreach (Linea linea in bindingContext.Lineas) {
                // Every row gets the same parent view model.
                this.lineas.Children.Add(new GestionLineaView(bindingContext, linea));
            }
        }

    }
}
