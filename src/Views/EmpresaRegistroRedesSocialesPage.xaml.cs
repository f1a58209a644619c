/*
 * Lists a company registration's social networks as rows. The page passes itself to its view model
 * as the IViewModel navigation provider. ReloadVista rebuilds the rows from the view model's
 * RedesSociales, handing each row that same view model.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroRedesSocialesPage : ContentPage, IViewModel
	{
		public EmpresaRegistroRedesSocialesPage(EmpresaRegistro EmpresaRegistro) 
		{
			BindingContext = new EmpresaRegistroRedesSocialesViewModel(this, EmpresaRegistro);
			InitializeComponent();
			// Rows are added after InitializeComponent, once the redesSociales container exists.
			ReloadVista();
		}

		#region IViewModel
		public INavigation GetNavigation() => Navigation;
		#endregion

		public void ReloadVista() 
		{
			var vm = BindingContext as EmpresaRegistroRedesSocialesViewModel;

			// Clearing first stops a second reload from duplicating rows.
			redesSociales.Children.Clear();

			foreach (var item in vm.RedesSociales)
			{
				redesSociales.Children.Add(new EmpresaRegistroRedSocialView(vm, item));

			}

		}
	}
}
