/*
 * Code-behind for a content view that only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoBuscadoRequisitosView : ContentView
    {
        public ProductoBuscadoRequisitosView()
        {
            InitializeComponent();
        }
    }
}
