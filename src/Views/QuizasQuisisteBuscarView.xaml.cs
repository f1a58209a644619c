/*
 * Suggestion view bound to the shared TiendaOnlineViewModel.Current; the context is set before
 * InitializeComponent, so XAML bindings pick it up as they are created.
 */
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizasQuisisteBuscarView : ContentView
    {
        public QuizasQuisisteBuscarView()
        {
            BindingContext = TiendaOnlineViewModel.Current;
            InitializeComponent();
        }
    }
}
