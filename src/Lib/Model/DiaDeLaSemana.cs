/*
 * Weekday entry whose ToString returns Nombre, so lists and pickers show the name.
 */
namespace Fenroza.Lib.Model
{
    public class DiaDeLaSemana
    {
        public int Numero { get; set; }
        public string Nombre { get; set; }

        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
