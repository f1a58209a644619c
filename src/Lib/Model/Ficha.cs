/*
 * Product record with a line and sub-line, a barcode, a main photo and a list of FichaFoto
 * entries. Photo data is carried as object in FotoBinario.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class Ficha
    {
        public int Id { get; set; }
        public int EmpresaId { get; set; }
        public string Codigo { get; set; }
        public int LineaId { get; set; }
        public string LineaNombre { get; set; }
        public int SubLineaId { get; set; }
        public string SubLineaNombre { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Generico { get; set; }
        public string Codbarra { get; set; }
        public string Requisitos { get; set; }
        public bool IsActivo { get; set; }
        public string SourceFoto { get; set; }
        public object FotoBinario { get; set; }
        public List<FichaFoto> FotosDeLaFicha { get; set; }

        /// <summary>
        /// Ids start at 0 and IsActivo at true, and FotosDeLaFicha starts empty. Codigo, Nombre and
        /// SourceFoto stay null until they are set.
        /// </summary>
        public Ficha()
        {
            Id = 0;
            EmpresaId = 0;
            LineaId = 0;
            SubLineaId = 0;
            IsActivo = true;
            FotosDeLaFicha = new List<FichaFoto>();
        }

    }
}
