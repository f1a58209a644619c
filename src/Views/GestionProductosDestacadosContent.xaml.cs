/*
 * Page that only loads its XAML; the code sets no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GestionProductosDestacadosContent : ContentPage {
        public GestionProductosDestacadosContent() {
            InitializeComponent();
        }
    }
}
