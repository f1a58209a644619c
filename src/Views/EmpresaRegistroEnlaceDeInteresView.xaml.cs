/*
 * Displays one interest link, backed by its own view model built from the link, the parent list's
 * view model and this view's Navigation.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroEnlaceDeInteresView : ContentView
    {
        public EmpresaRegistroEnlaceDeInteresView(EmpresaRegistroEnlacesDeInteresViewModel EmpresaRegistroEnlacesDeInteresViewModel, EnlaceDeInteres EnlaceDeInteres)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = new EmpresaRegistroEnlaceDeInteresViewModel(Navigation, EmpresaRegistroEnlacesDeInteresViewModel, EnlaceDeInteres);
            InitializeComponent();
        }
    }

}
