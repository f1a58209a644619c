/*
 * Shows the sub-line filters for one line: the constructor builds a FiltrosPorSubLineasViewModel
 * from this view, the service and LineaId, then asks it to query sub-lines. ReloadVista rebuilds
 * filtrosSubLineas with one FitroPorSubLineaView per entry in SubLineas.
 */
using Fenroza.Lib.Interfaces;
using Fenroza.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FiltrosPorSubLineasView : ContentView, IViewModel
    {
        public FiltrosPorSubLineasView(IFiltrosPorSubLineas IFiltrosPorSubLineas,int LineaId)
        {
            this.BindingContext = new FiltrosPorSubLineasViewModel(this, IFiltrosPorSubLineas, LineaId);
            InitializeComponent();
            (this.BindingContext as FiltrosPorSubLineasViewModel).ConsultarSubLineas();
        }
        public INavigation GetNavigation()
        {
            return this.Navigation;
        }
        public void ReloadVista()
        {
            var vm = (this.BindingContext as FiltrosPorSubLineasViewModel);
            // Clearing first makes each reload replace the filters rather than append duplicates.
            this.filtrosSubLineas.Children.Clear();
            int cont = 0;
            foreach (var ii in vm.SubLineas)
            {
                var temp = new FitroPorSubLineaView(vm, ii);
                // Only the first sub-line starts selected, and its view model becomes the selected
                // filter; an empty SubLineas leaves nothing selected.
                if (cont == 0)
                {
                    temp.Seleccionar();
                    vm.FiltroPorSubLineaViewModelSeleccionado = temp.GetViewModel();
                }
                this.filtrosSubLineas.Children.Add(temp);
                cont++;
            }
        }
    }
}
