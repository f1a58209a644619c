/*
 * The page's view model, also kept in a field, loads the menu items each time the page appears.
 */
using Fenroza.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionesAdministrativasPage : ContentPage
    {
        GestionesAdministrativasViewModel vm;

        public GestionesAdministrativasPage()
        {
            InitializeComponent();
            this.BindingContext = vm = new GestionesAdministrativasViewModel(Navigation);
        }

        protected async override void OnAppearing()
        {
            // This runs on every appearance, including returning to this page, so the menu reloads
            // each time.
            await vm.LoadItemsDelMenu();
        }
    }
}
