/*
 * Content view whose layout is loaded from compiled XAML when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeFotoDePortadaView : ContentView
    {
        public HomeFotoDePortadaView()
        {
            InitializeComponent();
        }
    }
}
