/*
 * Shows items fetched from the view model as one child view each inside the resultado container.
 * The page loads them on first appearance and again whenever the update button is clicked.
 */
using Fenroza.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GestionReclamosAndSugerenciasPage : ContentPage
	{
		public GestionReclamosAndSugerenciasPage()
		{
            BindingContext = new GestionReclamosAndSugerenciasViewModel(Navigation);

			InitializeComponent();
            buttonActualizar.Clicked += ButtonActualizar_Clicked;
		}

        protected override void OnAppearing()
        {
            // Loads only while the container is empty, so returning to a page that already has
            // entries keeps them without fetching again.
            if(resultado.Children.Count == 0)
            {
                LoadReclamosAndSugerencias();
            }
        }

        private void ButtonActualizar_Clicked(object sender, EventArgs e)
        {
            LoadReclamosAndSugerencias();
        }

        private async void LoadReclamosAndSugerencias()
        {
            var l = await (BindingContext as GestionReclamosAndSugerenciasViewModel).GetListado();
            // Clearing after the await keeps the old entries visible until the new list arrives.
            resultado.Children.Clear();
            foreach (var item in l)
            {
                resultado.Children.Add(new Views.GestionReclamoAndSugerenciaView(item));
            }
        }

    }
}
