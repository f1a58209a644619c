/*
 * Shows a form page whose XAML bindings read from a form view model built from the parent
 * social-networks view model and an optional RedSocial.
 */
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroFormRedSocialPage : ContentPage
    {
        public EmpresaRegistroFormRedSocialPage(EmpresaRegistroRedesSocialesViewModel EmpresaRegistroRedesSocialesViewModel, RedSocial RedSocial = null)
        {
            // The context is set before the layout is built, so the bindings find it as soon as
            // they are created.
            BindingContext = new EmpresaRegistroFormRedSocialViewModel(EmpresaRegistroRedesSocialesViewModel, RedSocial);
            InitializeComponent();
        }
    }
}
