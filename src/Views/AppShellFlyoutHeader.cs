using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AppShellFlyoutHeader : global::Xamarin.Forms.ContentView {

        public AppShellFlyoutHeader ()
        {
            // The context is set before InitializeComponent, so XAML bindings start against the
            // header's view model; TiendaOnlineViewModel refreshes it when a shop loads.
            BindingContext = new ViewModels.AppShellFlyoutHeaderViewModel(Navigation);
            InitializeComponent ();
        }
    }
}
