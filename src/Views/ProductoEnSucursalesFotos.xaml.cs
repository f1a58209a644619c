/*
 * Content view that binds its compiled XAML to the given view model, set before
 * InitializeComponent so bindings resolve at load.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.ViewModels;

namespace Fenroza.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProductoEnSucursalesFotos : ContentView
	{

		public ProductoEnSucursalesFotos (ProductoBuscadoViewModel ProductoBuscadoViewModel)
		{
			BindingContext = ProductoBuscadoViewModel;
			InitializeComponent ();
		}
	}
}
