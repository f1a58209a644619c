/*
 * Callback contract handing an ItemMenu to its implementer, which returns nothing.
 */
using Fenroza.Lib.Model;

namespace Fenroza.Lib.Interfaces
{
    public interface IMenuItem
    {
        void RealizarOperacionConMenuItem(ItemMenu itemMenu);
    }
}
