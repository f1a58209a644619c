/*
 * Shows one Linea in a content view whose bindings use a GestionLineaViewModel tied to the shared
 * list view model.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionLineaView : ContentView {
        public GestionLineaView(GestionLineasViewModel GestionLineasViewModel, Linea Linea) {
            // The binding context is set before InitializeComponent, so the compiled XAML's
            // bindings start against this view model.
            BindingContext = new GestionLineaViewModel(this.Navigation, GestionLineasViewModel, Linea);
            InitializeComponent();
        }
    }
}
