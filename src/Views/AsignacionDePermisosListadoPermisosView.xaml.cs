/*
 * Popup that lists a user's permissions by adding one AsignacionDePermisosPermisoView per entry in
 * the view model's Permisos collection, built once at construction.
 */
using Rg.Plugins.Popup.Pages;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AsignacionDePermisosListadoPermisosView : PopupPage
    {
        public AsignacionDePermisosListadoPermisosView(AsignacionDePermisoUsuarioViewModel asignacionDePermisoUsuarioViewModel)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // as it loads.
            BindingContext = asignacionDePermisoUsuarioViewModel;
            InitializeComponent();


            // Removes any children declared in XAML so only the generated permission views remain.
            permisos.Children.Clear();
            foreach (var permiso in asignacionDePermisoUsuarioViewModel.Permisos)
            {
                permisos.Children.Add(new AsignacionDePermisosPermisoView(permiso));
            }
        }
    }
}
