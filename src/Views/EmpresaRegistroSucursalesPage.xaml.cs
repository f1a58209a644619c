/*
 * Lists a company group's branches as rows, in the same way as the social network page.
 * ReloadVista replaces the sucursales container's children with one row for each entry in the view
 * model's Sucursales.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroSucursalesPage : ContentPage, IViewModel
	{
		public EmpresaRegistroSucursalesPage(EmpresaGrupo empresaGrupo) 
		{
			BindingContext = new EmpresaRegistroSucursalesViewModel(this, empresaGrupo);
			InitializeComponent();
			ReloadVista();
		}

		#region IViewModel
		public INavigation GetNavigation() => Navigation;
		#endregion

		public void ReloadVista() 
		{
			// The cast depends on the constructor having set this view model as BindingContext.
			var vm = BindingContext as EmpresaRegistroSucursalesViewModel;

			// Clearing first stops a second reload from duplicating rows.
			sucursales.Children.Clear();

			foreach (var item in vm.Sucursales)
			{
				sucursales.Children.Add(new EmpresaRegistroSucursalView(vm, item));

			}

		}
	}
}
