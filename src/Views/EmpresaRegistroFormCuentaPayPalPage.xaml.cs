/*
 * Builds a page whose bindings resolve to a form view model built from the given list view model
 * and an account that may be null.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroFormCuentaPayPalPage : ContentPage
    {
        public EmpresaRegistroFormCuentaPayPalPage(ViewModels.EmpresaRegistroCuentasPayPalViewModel EmpresaRegistroCuentasPayPalViewModel, Lib.Model.EmpresaCuentaPayPal EmpresaCuentaPayPal = null)
        {
            // The context is set before InitializeComponent, so XAML elements inherit it as soon
            // as they are created.
            BindingContext = new ViewModels.EmpresaRegistroFormCuentaPayPalViewModel(EmpresaRegistroCuentasPayPalViewModel, EmpresaCuentaPayPal);
            InitializeComponent();
        }
    }
}
