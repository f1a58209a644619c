/*
 * Popup page that shows a view model built from the given ICantidadDelProducto and a starting
 * decimal amount.
 */
using Rg.Plugins.Popup.Pages;
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CantidadDeLaComraDelProductoPage : PopupPage
    {
        private CantidadDeLaComraDelProductoViewModel vm;
        public CantidadDeLaComraDelProductoPage(ICantidadDelProducto ICantidadDelProducto, decimal Cantidad)
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as the markup loads.
            BindingContext = vm = new CantidadDeLaComraDelProductoViewModel(ICantidadDelProducto, Cantidad);
            InitializeComponent();
        }
    }
}
