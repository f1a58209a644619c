/*
 * Id and name model whose ToString yields Nombre, so displays show the name.
 */
namespace Fenroza.Lib.Model
{
    public class Aplicacion
    {
        public int Id { get; set; }
        public string Nombre { get; set; }

        public override string ToString()
        {
            return Nombre;
        }
    }
}
