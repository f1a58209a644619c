/*
 * Hosts the hashtag form page, whose view model is built from the listing view model and an
 * optional hashtag.
 */
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionHashtagFormPage : ContentPage
    {
        public GestionHashtagFormPage(GestionHashtagListadoViewModel GestionHashtagListadoViewModel, Hashtag Hashtag = null)
        {
            // The view model is set before the XAML loads, and Hashtag is passed through even when
            // null.
            BindingContext = new GestionHashtagFormViewModel(GestionHashtagListadoViewModel, Hashtag);
            InitializeComponent();
        }
    }
}
