/*
 * Page that creates its own AsignacionDePermisosViewModel, handing it this page's Navigation, then
 * loads its XAML.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AsignacionDePermisosPage : ContentPage
    {
        public AsignacionDePermisosPage()
        {
            // Assigned before InitializeComponent so the bindings attach to the view model during
            // load.
            this.BindingContext = new AsignacionDePermisosViewModel(this.Navigation);
            InitializeComponent();
        }

    }
}
