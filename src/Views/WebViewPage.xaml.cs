/*
 * Page that shows a web address in its WebView, titled with the text the caller passes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(string titulo, string url)
        {
            InitializeComponent();

            this.Title = titulo;

            // The string converts implicitly to a URL web source, so the WebView loads that
            // address.
            this.webView.Source = url;
        }
    }
}
