/*
 * Shows one company group, bound to its own view model that receives this view's navigation, the
 * parent groups view model and the group.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroGrupoView : ContentView
    {
        public EmpresaRegistroGrupoView(ViewModels.EmpresaRegistroGruposViewModel EmpresaRegistroGruposViewModel, Lib.Model.EmpresaGrupo EmpresaGrupo)
        {

            // Setting the context before InitializeComponent lets XAML bindings resolve against it
            // when loaded.
            this.BindingContext = new ViewModels.EmpresaRegistroGrupoViewModel(this.Navigation, EmpresaRegistroGruposViewModel, EmpresaGrupo);


            InitializeComponent();
        }
    }
}
