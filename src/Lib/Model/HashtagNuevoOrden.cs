/*
 * Pairs an Id with an Orden value and has no logic.
 */
namespace Fenroza.Lib.Model
{
    public class HashtagNuevoOrden
    {
        public int Id { get; set; }
        public int Orden { get; set; }
    }
}
