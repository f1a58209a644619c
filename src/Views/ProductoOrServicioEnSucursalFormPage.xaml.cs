/*
 * Code-behind for a XAML page whose constructor only loads its compiled markup, setting no binding
 * context.
 */
using Plugin.Media;
using Fenroza.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductoOrServicioEnSucursalFormPage : ContentPage
    {
        public ProductoOrServicioEnSucursalFormPage()
        {
			InitializeComponent();
		}
	}
}
