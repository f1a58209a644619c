/*
 * Code-behind for a XAML-compiled content view whose constructor only builds the layout declared
 * in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.ViewModels;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HashtagDePortadaFiltroView : ContentView
    {
        public HashtagDePortadaFiltroView()
        {
            InitializeComponent();
        }
    }
}
