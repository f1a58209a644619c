/*
 * Shows one hashtag for management; its bindings come from a view model built from the listing
 * view model, that hashtag and this view's navigation.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionHashtagView : ContentView
    {
        private Hashtag hashtag;

        public GestionHashtagView(GestionHashtagListadoViewModel GestionHashtagListadoViewModel, Hashtag Hashtag)
        {
            // The context is set before the XAML is loaded, so bindings declared in it start
            // against this view model.
            BindingContext = new GestionHashtagViewModel(Navigation, GestionHashtagListadoViewModel, Hashtag);
            InitializeComponent();
        }
    }
}
