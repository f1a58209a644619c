/*
 * Shows one Hashtag as a filter, bound to a FiltroHashtagViewModel built from that Hashtag.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FiltroHashtagView : ContentView
    {
        Hashtag hashtag;
        public FiltroHashtagView(Hashtag Hashtag)
        {
            // As in FichaView, the context exists before the XAML loads.
            this.BindingContext =new FiltroHashtagViewModel(Hashtag);
            InitializeComponent();
        }
    }
}
