/*
 * Builds one row for a single social network entry. Its view model holds this row's navigation,
 * the parent list's view model and the entry, and is set before InitializeComponent.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroRedSocialView : ContentView
	{
		public EmpresaRegistroRedSocialView(EmpresaRegistroRedesSocialesViewModel EmpresaRegistroRedesSocialesViewModel, RedSocial RedSocial) 
		{
			BindingContext = new EmpresaRegistroRedSocialViewModel(Navigation, EmpresaRegistroRedesSocialesViewModel, RedSocial);
			InitializeComponent();
		}
	}
}
