/*
 * Xamarin.Forms page whose form binds to a GestionSubLineaFormViewModel built from the given
 * GestionSubLineasViewModel and an optional SubLinea.
 */
using Rg.Plugins.Popup.Pages;
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionSubLineaFormPage : ContentPage
    {
        public GestionSubLineaFormPage(GestionSubLineasViewModel GestionSubLineasViewModel, SubLinea SubLinea = null)
        {
            // Set before InitializeComponent so the controls the XAML creates inherit this context
            // as they are built.
            BindingContext = new GestionSubLineaFormViewModel(GestionSubLineasViewModel, SubLinea);
            InitializeComponent();
        }
    }
}
