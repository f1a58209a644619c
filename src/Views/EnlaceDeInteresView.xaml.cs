/*
 * Shows one link of interest by binding its XAML to a view model built from that link.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnlaceDeInteresView : ContentView
    {
        public EnlaceDeInteresView(EnlaceDeInteres enlaceDeInteres)
        {
            // The view model is set before InitializeComponent, so XAML bindings resolve against
            // it from the start.
            BindingContext = new EnlaceDeInteresViewModel(Navigation, enlaceDeInteres);
            InitializeComponent();
        }
    }
}
