/*
 * Shows a XAML-compiled Xamarin.Forms page whose bindings come from a GestionLineaFormViewModel
 * built from the caller's GestionLineasViewModel and an optional Linea.
 */
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Fenroza.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GestionLineaFormPage : ContentPage
	{
		public GestionLineaFormPage (GestionLineasViewModel GestionLineasViewModel, Linea Linea = null)
		{
            // Set before InitializeComponent so XAML bindings resolve against this view model as
            // soon as they are created.
            BindingContext = new GestionLineaFormViewModel(GestionLineasViewModel, Linea);
			InitializeComponent ();
		}

		
	}
}
