/*
 * Navigation page that, with or without a root page, gives itself a new view model and then loads
 * its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.ViewModels;

namespace Fenroza.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomNavigationPage : NavigationPage
	{
        public CustomNavigationPage()
        {
            BindingContext = new CustomNavigationPageViewModel();
            InitializeComponent();
        }

        public CustomNavigationPage(Page root): base(root)
        {
            // The base constructor has already taken the root page before this view model is
            // attached.
            BindingContext = new CustomNavigationPageViewModel();
            InitializeComponent();
        }
	}
}
