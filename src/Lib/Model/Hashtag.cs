/*
 * Hashtag entry with an image, counters, ordering values and optional line and sub-line ids.
 */
namespace Fenroza.Lib.Model
{
    public class Hashtag
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public int EmpresaId { get; set; }
        public bool IsActivo { get; set; }
        public bool IsEliminado { get; set; }
        public string ImageSource { get; set; }
        public object ImageBinario { get; set; }
        public int ContViews { get; set; }
        public int CantProductos { get; set; }
        public int LineaId { get; set; }
        public int SubLineaId { get; set; }
        public int Orden { get; set; }
        /// <summary>
        /// OrdenNuevo sits beside Orden, and nothing here copies one into the other.
        /// </summary>
        public int OrdenNuevo { get; set; }

        /// <summary>
        /// Built on each read, so Nombre "ofertas" gives "#ofertas". A null Nombre gives just "#".
        /// </summary>
        public string NombreConHashtag
        {
            get
            {
                return "#"+Nombre;
            }
        }

        /// <summary>
        /// New entries start active and not deleted, with an empty ImageSource and zero ids.
        /// </summary>
        public Hashtag()
        {
            this.Id = 0;
            this.EmpresaId = 0;
            this.IsActivo = true;
            this.IsEliminado = false;
            ImageSource = "";
            ImageBinario = null;
            LineaId = 0;
            SubLineaId = 0;
            ImageSource = "";
        }
    }
}
