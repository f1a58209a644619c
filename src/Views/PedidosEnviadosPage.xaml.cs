/*
 * Binds a fresh PedidosEnviadosViewModel as the page's data context and has it load pedidos on the
 * page's first appearance.
 */
using Fenroza.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidosEnviadosPage : ContentPage
    {
        private Fenroza.ViewModels.PedidosEnviadosViewModel vm;
        private bool IsAppearing;
        public PedidosEnviadosPage()
        {
            InitializeComponent();
            this.BindingContext = vm = new Fenroza.ViewModels.PedidosEnviadosViewModel();
            IsAppearing = false;
        }
        protected async override void OnAppearing()
        {
            if (!IsAppearing)
            {
                // Set before the await and never cleared, so returning to the page does not
                // reload.
                IsAppearing = true;
                await vm.LoadPedidos();
            }

        }
    }
}
