/*
 * Content view whose constructor only loads its compiled XAML, taking no data or binding context.
 */
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProductoEnSucursalesFotoView : ContentView {

        public ProductoEnSucursalesFotoView () {
            InitializeComponent ();
        }
    }
}
