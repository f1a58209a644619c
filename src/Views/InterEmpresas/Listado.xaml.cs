/*
 * Code-behind for a Xamarin.Forms page that sets a ListadoViewModel, given the page's navigation
 * and WebService.Empresa, as its binding context.
 */
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.InterEmpresas;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views.InterEmpresas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Listado : ContentPage
    {

        public Listado()
        {
            // Set before InitializeComponent, so the XAML bindings find this view model as soon as
            // they are created.
            BindingContext = new ListadoViewModel(Navigation, WebService.Empresa);
            InitializeComponent();
          
        }

      
        

        
    }
}
