/*
 * Line entry of a company; new lines start with zero ids and active, and ToString returns Nombre
 * for display.
 */
namespace Fenroza.Lib.Model
{
    public class Linea
    {
        public int Id { get; set; }
        public int EmpresaId { get; set; }
        public string Codigo { get; set; }
        public bool IsActiva { get; set; }
        public string Nombre { get; set; }

        public Linea()
        {
            Id = 0;
            EmpresaId = 0;
            IsActiva = true;
        }

        public override string ToString()
        {
            return Nombre;
        }
    }
}
