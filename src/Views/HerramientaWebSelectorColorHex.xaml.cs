/*
 * Content view that creates its own view model, passing it the view's Navigation, then loads its
 * compiled markup.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HerramientaWebSelectorColorHex : ContentView
    {
        public HerramientaWebSelectorColorHex()
        {
            // Assigned before the markup loads, so bindings it declares find this model already
            // set.
            BindingContext = new HerramientaWebSelectorColorHexViewModel(Navigation);
            InitializeComponent();
        }
    }
}
