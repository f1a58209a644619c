/*
 * Xamarin.Forms page whose XAML bindings resolve against a SolicitarViewModel built from the
 * listado view model the caller passes in.
 */
using Fenroza.ViewModels.InterEmpresas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views.InterEmpresas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Solicitar : ContentPage
    {
        public Solicitar (ListadoViewModel listadoViewModel)
		{
			BindingContext = new SolicitarViewModel(listadoViewModel);
			InitializeComponent ();
		}
	}
}
