/*
 * Contract receiving a ProductoBuscado through AgregarOrQuitarFavorito, which returns nothing.
 */
using Fenroza.Lib.Model;

namespace Fenroza.Lib.Interfaces
{
    public interface IProductosFavoritos
    {
        void AgregarOrQuitarFavorito(ProductoBuscado productoBuscado);
    }
}
