/*
 * Content view whose elements come from XAML compiled at build time and are built in its
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconoAgregarAlCarritoView : ContentView
    {
        public IconoAgregarAlCarritoView()
        {
            InitializeComponent();
        }
    }
}
