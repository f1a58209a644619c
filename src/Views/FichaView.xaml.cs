/*
 * Shows one Ficha, bound to a FichaViewModel built from the view's navigation, the parent
 * FichasViewModel and that Ficha.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaView : ContentView
    {
        public FichaView(FichasViewModel FichasViewModel, Ficha Ficha)
        {
            // The context is set before InitializeComponent, so XAML bindings find it when they
            // are created.
            this.BindingContext = new FichaViewModel(this.Navigation,FichasViewModel, Ficha);
            InitializeComponent();
        }
    }
}
