/*
 * Builds a form page whose bindings come from a new EmpresaRegistroFormGrupoViewModel, made from
 * the caller's EmpresaRegistroGruposViewModel and an optional EmpresaGrupo.
 */
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Fenroza.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroFormGrupoPage : ContentPage
    {
        public EmpresaRegistroFormGrupoPage(EmpresaRegistroGruposViewModel EmpresaRegistroGruposViewModel, EmpresaGrupo empresaGrupo=null)
        {
            // The context is set before InitializeComponent, so XAML elements inherit it as they
            // are created.
            BindingContext = new EmpresaRegistroFormGrupoViewModel(EmpresaRegistroGruposViewModel, empresaGrupo);
            


            InitializeComponent();

        }
    }
}
