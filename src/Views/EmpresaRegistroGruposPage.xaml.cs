/*
 * Lists a registration's company groups on a page: the page builds its view model from itself and
 * the registration, then fills the grupos layout with one group view per group.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.Lib.Model;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroGruposPage : ContentPage, IViewModel
    {
        public EmpresaRegistroGruposPage(EmpresaRegistro EmpresaRegistro)
        {

            this.BindingContext = new EmpresaRegistroGruposViewModel(this, EmpresaRegistro);
            InitializeComponent();

            // Runs after InitializeComponent, because grupos exists only once the XAML is loaded.
            ReloadVista();


        }


        public INavigation GetNavigation()
        {
            return this.Navigation;
        }



        public void ReloadVista()
        {

            EmpresaRegistroGruposViewModel Context = this.BindingContext as EmpresaRegistroGruposViewModel;

            // Clearing first makes repeated calls rebuild the list rather than append duplicate
            // group views.
            grupos.Children.Clear();

            foreach (EmpresaGrupo Grupo in Context.Grupos)
            {
                grupos.Children.Add(new EmpresaRegistroGrupoView(Context, Grupo));
            }

        }

    }
}
