/*
 * Shows a CarritoDeCompraProducto by binding this view's XAML to a view model built from it.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CarritoDeCompraProductoView : ContentView
	{
		public CarritoDeCompraProductoView (CarritoDeCompraProducto producto)
		{
			// Set before InitializeComponent so the XAML bindings see this view model when they
			// are first applied.
			BindingContext = new CarritoDeCompraProductoViewModel(producto);
			InitializeComponent ();
		}
	}
}
