/*
 * Xamarin.Forms page that lists the fichas of a FichasViewModel, one FichaView each, and rebuilds
 * that list whenever ReloadVista runs; it hands itself to the view model as IViewModel.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels;
using Fenroza.Lib.Interfaces;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichasPage : ContentPage, IViewModel
    {        
        public Ficha FichaSeleccionada => (BindingContext as FichasViewModel).FichaSeleccionada;

        public FichasPage(Empresa Empresa)
        {
            // The view model must exist before ReloadVista reads it.
            BindingContext = new FichasViewModel(this, Empresa, true);
            InitializeComponent();
            // Runs after InitializeComponent, which creates the fichas container.
            ReloadVista();
        }

        public FichasPage()
        {
            // Uses the shared WebService.Empresa and passes false, where the other constructor
            // passes true.
            BindingContext = new FichasViewModel(this, WebService.Empresa,false);
            InitializeComponent();
            ReloadVista();
        }

        public INavigation GetNavigation() => Navigation;

        public void ReloadVista()
        {
            var ViewModel = BindingContext as FichasViewModel;
            // Clearing first keeps repeated reloads from duplicating views.
            fichas.Children.Clear();
            foreach (var ficha in ViewModel.Fichas)
            {
                fichas.Children.Add(new FichaView(ViewModel, ficha));
            }
        }
    }
}
