/*
 * Link entry with a view counter; new entries start with ContViews at 0 and IsActivo true.
 */
namespace Fenroza.Lib.Model
{
    public class EnlaceDeInteres
    {
        public int EnlaceDeInteresId { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Url { get; set; }
        public int ContViews { get; set; }
        public bool IsActivo { get; set; }

        public EnlaceDeInteres()
        {
            this.ContViews = 0;
            this.IsActivo = true;
        }
    }
}
