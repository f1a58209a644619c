/*
 * Xamarin.Forms page that builds an EmpresaRegistroFormSucursalViewModel from itself, the parent
 * sucursales view model and an optional Sucursal, then shows one
 * EmpresaRegistroSucursalHorarioDeTrabajoView for each work-hour block.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmpresaRegistroFormSucursalPage : ContentPage, IViewModel
	{	
		public EmpresaRegistroFormSucursalPage (EmpresaRegistroSucursalesViewModel EmpresaRegistroSucursalesViewModel, Sucursal Sucursal = null)
		{
			this.BindingContext = new EmpresaRegistroFormSucursalViewModel (this, EmpresaRegistroSucursalesViewModel, Sucursal);
			InitializeComponent ();
			// Must follow InitializeComponent, which creates bloquesDeHorasDeTrabajo.
			ReloadVista ();
		}

		public Xamarin.Forms.INavigation GetNavigation (){
			return this.Navigation;
		}
		public void ReloadVista(){
			EmpresaRegistroFormSucursalViewModel ViewModel = this.BindingContext as EmpresaRegistroFormSucursalViewModel;
			// Clearing first lets repeated reloads rebuild the list without duplicating block
			// views.
			this.bloquesDeHorasDeTrabajo.Children.Clear ();
			foreach (SucursalHorarioDeTrabajo Bloque in ViewModel.BloquesHorarioDeTrabajo) {
				this.bloquesDeHorasDeTrabajo.Children.Add (new EmpresaRegistroSucursalHorarioDeTrabajoView (ViewModel, Bloque));
			}
		}
	}
}
