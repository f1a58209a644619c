/*
 * Code-behind for a XAML content view; the constructor only loads its compiled XAML through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views.InterEmpresas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SucursalParaSeleccionarView : ContentView
    {
        public SucursalParaSeleccionarView()
        {
            InitializeComponent();
        }
    }
}
