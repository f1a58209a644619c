/*
 * Popup page that binds to a new view model of its own and loads its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActualizarFotoDePerfilView : PopupPage
    {
        public ActualizarFotoDePerfilView()
        {
            // Assigned before InitializeComponent, so bindings resolve as the XAML loads.
            BindingContext = new ActualizarFotoDePerfilViewModel();
            InitializeComponent();
        }
    }
}
