/*
 * Keeps the ListadoViewModel passed to its constructor and adds no other state or behavior.
 */
using Fenroza.ViewModels.Lib;

namespace Fenroza.ViewModels.InterEmpresas
{
    public class SolicitarViewModel : ViewModelBase
    {
        ListadoViewModel ListadoViewModel;
        public SolicitarViewModel(ListadoViewModel listadoViewModel)
        {
            this.ListadoViewModel = listadoViewModel;
        }
    }
}
