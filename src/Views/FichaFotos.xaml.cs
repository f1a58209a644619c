/*
 * Content view code-behind that receives its view model and then builds its compiled XAML layout.
 */
using Fenroza.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaFotosView : ContentView
    {
        public FichaFotosView(FichaFormViewModel vm)
        {

            // Assigned before InitializeComponent, so the elements the XAML creates inherit this
            // view model as their binding context.
            BindingContext = vm;

            InitializeComponent();

        }
    }
}
