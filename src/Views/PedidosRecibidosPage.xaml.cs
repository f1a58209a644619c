/*
 * Shows the received orders. The constructor binds a new view model, and the page's first
 * appearance starts that view model's asynchronous order load.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Fenroza.ViewModels;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidosRecibidosPage : ContentPage
    {
        PedidosRecibidosViewModel vm;

        bool IsAppearing = false;

        public PedidosRecibidosPage()
        {
            InitializeComponent();

            BindingContext = vm = new PedidosRecibidosViewModel();
            IsAppearing = false;
        }

        protected override async void OnAppearing()
        {
            // The flag stays true after the first load, so coming back to this page later does not
            // reload the orders.
            if (IsAppearing == false)
            {
                IsAppearing = true;
                await vm.LoadPedidos();
            }
        }
    }
}
