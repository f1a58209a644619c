/*
 * Code-behind for a XAML content page that only builds its compiled markup in its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagosRecibidosPage : ContentPage
    {
        public PagosRecibidosPage()
        {
            InitializeComponent();
        }
    }
}
