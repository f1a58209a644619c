/*
 * Row view for one sub-line, bound to its own view model built from the parent list view model.
 */
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionSubLineaView : ContentView
    {
        public GestionSubLineaView(GestionSubLineasViewModel GestionSubLineasViewModel, SubLinea SubLinea)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this context.
            BindingContext = new GestionSubLineaViewModel(Navigation, GestionSubLineasViewModel, SubLinea);
            InitializeComponent();
        }
    }
}
