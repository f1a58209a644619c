/*
 * Code-behind for a content view whose constructor only loads its compiled XAML layout and adds no
 * logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDelUsuarioItemView : ContentView
    {
        public MenuDelUsuarioItemView()
        {
            InitializeComponent();
        }
    }
}
