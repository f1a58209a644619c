/*
 * State of a country, linked by PaisId; ToString returns Nombre for display.
 */
namespace Fenroza.Lib.Model
{
    public class PaisEstado
    {
        public int Id { get; set; }
        public int PaisId { get; set; }
        public string Nombre { get; set; }

        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
