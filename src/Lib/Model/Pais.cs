/*
 * Country id and name; ToString returns Nombre for display.
 */
namespace Fenroza.Lib.Model
{
    public class Pais
    {
        public int Id { get; set; }
        public string Nombre { get; set; }

        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
