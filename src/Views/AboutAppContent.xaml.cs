/*
 * Xamarin.Forms page whose constructor only loads its compiled XAML layout, with no other logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutAppContent : ContentPage
    {
        public AboutAppContent()
        {
            InitializeComponent();
        }
    }
}
