/*
 * Displays one Sucursal through a per-item view model that also receives the parent list view
 * model and this view's Navigation.
 */
using Fenroza.ViewModels;
using Fenroza.Lib.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresaRegistroSucursalView : ContentView
    {
        public EmpresaRegistroSucursalView(EmpresaRegistroSucursalesViewModel EmpresaRegistroSucursalesViewModel, Sucursal sucursal)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings have a
            // context when they are created.
            BindingContext = new EmpresaRegistroSucursalViewModel(Navigation, EmpresaRegistroSucursalesViewModel, sucursal);
            InitializeComponent();
        }
    }
}
