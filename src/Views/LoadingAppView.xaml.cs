/*
 * Code-behind for a popup page whose setup is only loading its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoadingAppView : Rg.Plugins.Popup.Pages.PopupPage
    {
		public LoadingAppView()
		{
			InitializeComponent();
		}
	}
}
