/*
 * Shows a page of links of interest. On first appearance it awaits the list from its view model
 * and appends one EnlaceDeInteresView per item to the enlacesDeInteres container.
 */
using Fenroza.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnlacesDeInteresPage : ContentPage
    {
        public EnlacesDeInteresPage()
        {
            BindingContext = new EnlacesDeInteresViewModel(Navigation);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // OnAppearing runs on every display, so this guard stops duplicate children; an empty
            // result leaves zero children, so the load retries on the next appearance.
            if (enlacesDeInteres.Children.Count == 0)
            {
                LoadEnlaces();
            }
        }

        private async void LoadEnlaces()
        {
            var items = await (BindingContext as EnlacesDeInteresViewModel).GetEnLacesDeInteres();

            // Children are added in the order the view model returns the items.
            foreach (var item in items)
            {
                EnlaceDeInteresView enlaceDeInteresView = new EnlaceDeInteresView(item);

                enlacesDeInteres.Children.Add(enlaceDeInteresView);
            }
        }
    }
}
