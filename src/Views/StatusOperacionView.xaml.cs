/*
 * Reusable content view; its constructor only loads the layout compiled from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusOperacionView : ContentView
    {
        public StatusOperacionView()
        {
            InitializeComponent();
        }
    }
}
