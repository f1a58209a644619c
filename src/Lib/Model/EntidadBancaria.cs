/*
 * Bank entity for a country; ToString returns Nombre, so pickers show the name.
 */
namespace Fenroza.Lib.Model
{
    public class EntidadBancaria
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
