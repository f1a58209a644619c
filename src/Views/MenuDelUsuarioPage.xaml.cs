using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MenuDelUsuarioPage : ContentPage
    {
        public MenuDelUsuarioPage()
        {
            // The shared view model is set before InitializeComponent, so the XAML bindings
            // resolve against it as the page loads.
            BindingContext = TiendaOnlineViewModel.Current;
            InitializeComponent();
        }


     

        /// <summary>
        /// Callers cannot await this async void method or catch exceptions from the push.
        /// </summary>
        internal async void OpenPageRenovarPassword()
        {
            RenovarPasswordContent x = new RenovarPasswordContent("");
            await Navigation.PushModalAsync(x);
        }


        public async void OpenPageRegistrarCliente()
        {
            RegistroDelClienteContent x = new RegistroDelClienteContent();
            await Navigation.PushModalAsync(x);
        }


        internal async void ClienteRegistroExitoso(String correo, String mensaje)
        {
         
            await DisplayAlert("Exito", mensaje, "Aceptar");

        }


        /// <summary>
        /// The name shown from the BindingContext, the shared store view model set in the constructor,
        /// is refreshed from the session before the alert is shown.
        /// </summary>
        internal async void ClienteActulizacionDatosExitoso(String mensaje)
        {
            (this.BindingContext as TiendaOnlineViewModel).NombreDelCliente = UserSesion.geNombreDeUsuario();
            await DisplayAlert("Exito", mensaje, "Aceptar");

        }
    }
}
