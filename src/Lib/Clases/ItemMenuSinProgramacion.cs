/*
 * A menu item whose action does nothing and returns true.
 */
using Fenroza.Lib.Interfaces;


namespace Fenroza.Lib.Clases
{
    public class ItemMenuSinProgramacion:AItemMenu
    {
        public override bool EjecutarAccion()
        {
            return true;
        }
    }
}
