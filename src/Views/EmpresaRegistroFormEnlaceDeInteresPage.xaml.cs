/*
 * Form page for one interest link, whose view model gets the parent link-list view model and the
 * optional link.
 */
namespace Fenroza.Views
{
    using Fenroza.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Lib.Model;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroFormEnlaceDeInteresPage : ContentPage
    {
        /// <summary>
        /// The link defaults to null and is passed on unchanged.
        /// </summary>
        public EmpresaRegistroFormEnlaceDeInteresPage(EmpresaRegistroEnlacesDeInteresViewModel EmpresaRegistroEnlacesDeInteresViewModel, EnlaceDeInteres EnlaceDeInteres =null)
        {
            // Set before InitializeComponent, so XAML bindings find their context when created.
            BindingContext = new EmpresaRegistroFormEnlaceDeInteresViewModel( EmpresaRegistroEnlacesDeInteresViewModel,  EnlaceDeInteres);
            InitializeComponent();
        }
    }
}
