/*
 * Callback contract receiving a FiltroPorSubLineaViewModel through a void FiltrarPorSubLinea
 * method.
 */
using Fenroza.ViewModels;

namespace Fenroza.Lib.Interfaces
{
    public interface IFiltrosPorSubLineas
    {
        void FiltrarPorSubLinea(FiltroPorSubLineaViewModel FiltroPorSubLineaViewModel);
    }
}
