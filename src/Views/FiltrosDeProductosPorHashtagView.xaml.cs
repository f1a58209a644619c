/*
 * Shares the single TiendaOnlineViewModel.Current instance as this view's binding context instead
 * of creating its own.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FiltrosDeProductosPorHashtagView : ContentView
    {
        public FiltrosDeProductosPorHashtagView()
        {
            // Assigned before InitializeComponent, so XAML elements inherit the context when
            // created.
            this.BindingContext = TiendaOnlineViewModel.Current;
            InitializeComponent();
        }
    }
}
