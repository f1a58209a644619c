/*
 * Backs a reusable Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedidoEnviadoView : ContentView
    {
        public PedidoEnviadoView()
        {
            // Builds the XAML layout; its named elements are set only after this runs.
            InitializeComponent();
        }
    }
}
