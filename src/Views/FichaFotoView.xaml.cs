/*
 * Content view code-behind whose layout comes from compiled XAML; the constructor only builds that
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaFotoView : ContentView
    {
        public FichaFotoView()
        {
            InitializeComponent();

        }
    }
}
