/*
 * Builds a view for one RedSocial by wrapping it in a RedSocialButtonViewModel that serves as the
 * binding context.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedSocialButtonView : ContentView
    {
        public RedSocialButtonView(RedSocial redSocial)
        {
            // Controls created by InitializeComponent inherit this view model as their binding
            // context.
            BindingContext = new RedSocialButtonViewModel(redSocial);

            InitializeComponent();
        }
    }
}
