/*
 * Page whose content is defined in compiled XAML and built by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()

        {
            InitializeComponent();
        }
    }
}
