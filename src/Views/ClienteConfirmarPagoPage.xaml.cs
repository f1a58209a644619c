/*
 * Code-behind for a XAML content page that only loads its compiled markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClienteConfirmarPagoPage : ContentPage
	{
		public ClienteConfirmarPagoPage ()
		{
			InitializeComponent ();
		}
	}
}
