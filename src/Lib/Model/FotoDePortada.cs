/*
 * Cover photo entry with title text, a link, a position, a view count, scheduling fields and
 * status flags.
 */
namespace Fenroza.Lib.Model
{
    public class FotoDePortada
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public string SubTitulo { get; set; }
        public string Url { get; set; }
        public string Source { get; set; }
        public string NameFoto { get; set; }
        /// <summary>
        /// NumeroDePosicion, FechaDeInicio and FechaDeCulminacion are strings, so the caller must
        /// parse them before ordering or comparing dates.
        /// </summary>
        public string NumeroDePosicion { get; set; }
        public int ContViewsUrl { get; set; }
        public bool IsSiempreMostrarPrimero { get; set; }
        public string EmpresaGrupoNombre { get; set; }
        public string ApiKeyNombre { get; set; }
        /// <summary>
        /// These flags are independent settable values; nothing here keeps IsEnEspera, IsIniciada
        /// and IsCaducada consistent.
        /// </summary>
        public bool IsFechaProgramada { get; set; }
        public bool IsEnEspera { get; set; }
        public bool IsIniciada { get; set; }
        public bool IsCaducada { get; set; }


        public int EmpresaId { get; set; }
        public int EmpresaGrupoId { get; set; }
        public int ApiKeyId { get; set; }
        public string AppBuildString { get; set; }
        public string FechaDeInicio { get; set; }
        public string FechaDeCulminacion { get; set; }

        /// <summary>
        /// Only Source gets a default, the empty string; the other strings start null.
        /// </summary>
        public FotoDePortada()
        {
            this.Source = "";
        }
    }
}
