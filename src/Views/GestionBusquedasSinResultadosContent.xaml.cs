/*
 * Shows a listing fetched from the view model for the picked date: pressing the button requests
 * it, then rebuilds the result container with one item view per entry.
 */
using Fenroza.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionBusquedasSinResultadosContent : ContentPage
    {
        public GestionBusquedasSinResultadosContent()
        {
            BindingContext = new BusquedasSinResultadosViewModel(Navigation);

            InitializeComponent();
            buttonConsultar.Clicked += ButtonConsultar_Clicked;
        }

        private async void ButtonConsultar_Clicked(object sender, EventArgs e)
        {
            var estructuras = await ((BindingContext as BusquedasSinResultadosViewModel).GetListado(fecahDeInicio.Date));
            // Clearing after the await keeps earlier results visible while loading, and makes each
            // click replace the list rather than append to it.
            resultado.Children.Clear();

            foreach (var item in estructuras)
            {
                resultado.Children.Add(new GestionBusquedadSinResultadoView(item));
            }
        }
    }
}
