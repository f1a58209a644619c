/*
 * A menu item whose action does nothing and returns false.
 */
using Fenroza.Lib.Interfaces;

namespace Fenroza.Lib.Clases
{
    public class ItemMenuPage:AItemMenu
    {
        public override bool EjecutarAccion()
        {
            return false;
        }
    }
}
