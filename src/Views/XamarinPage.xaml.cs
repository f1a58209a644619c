/*
 * Content page whose constructor only loads the layout compiled from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XamarinPage : ContentPage
    {
        public XamarinPage()
        {
            InitializeComponent();
        }
    }
}
