/*
 * Plain record of a search that found nothing, the previous search and a client count.
 */
namespace Fenroza.Lib.Model
{
    public class BusquedaSinResultado
    {
        public string Busqueda { get; set; }
        public string UltimaBusqueda { get; set; }
        public int CantClientes { get; set; }
    }
}
