/*
 * Displays a BusquedaSinResultado by binding it directly as the view's context, assigned before
 * the XAML controls are built.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GestionBusquedadSinResultadoView : ContentView
	{
		public GestionBusquedadSinResultadoView(BusquedaSinResultado busquedaResultado)
		{
			BindingContext = busquedaResultado;
			InitializeComponent();
		}
	}
}
