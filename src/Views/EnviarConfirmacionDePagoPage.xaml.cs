/*
 * Shows the payment-confirmation page, bound to a view model the caller supplies.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnviarConfirmacionDePagoPage : ContentPage
    {
        public EnviarConfirmacionDePagoPage(PedidoEnviadoViewModel pedidoEnviadoViewModel)
        {
            // The caller's instance is reused rather than created here, so the page shows that
            // object's current state.
            BindingContext = pedidoEnviadoViewModel;
            InitializeComponent ();
        }
    }
}
