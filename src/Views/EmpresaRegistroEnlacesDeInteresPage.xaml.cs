/*
 * Lists a company registration's interest links as one child view per link, built from the view
 * model's EnlacesDeInteres list. The page passes itself to the view model as IViewModel, giving it
 * navigation access and a way to request this rebuild.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroEnlacesDeInteresPage : ContentPage, IViewModel
    {
		public EmpresaRegistroEnlacesDeInteresPage(EmpresaRegistro EmpresaRegistro)
		{
			//Main Vista
			BindingContext = new EmpresaRegistroEnlacesDeInteresViewModel(this, EmpresaRegistro);

            InitializeComponent();
            // Runs after InitializeComponent, which creates the enlaces container it fills.
            ReloadVista();
        }

        public INavigation GetNavigation()
        {
            return Navigation;
        }

        public void ReloadVista()
        {
            var Model = BindingContext as EmpresaRegistroEnlacesDeInteresViewModel;
            enlaces.Children.Clear();
            foreach (EnlaceDeInteres EnlaceDeInteres in Model.EnlacesDeInteres)
            {
                // Each child view gets the shared list view model, so its own view model can work
                // with the parent list.
                enlaces.Children.Add(new EmpresaRegistroEnlaceDeInteresView(Model,EnlaceDeInteres));
            }
        }

    }

}
