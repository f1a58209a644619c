/*
 * One photo of a Ficha; new entries start with an empty NameFotoActual, no FotoBinario and
 * IsEliminar false.
 */
namespace Fenroza.Lib.Model
{
    public class FichaFoto
    {
        public string NameFotoActual { get; set; }
        public string SourceFoto { get; set; }
        public bool IsEliminar { get; set; }
        public object FotoBinario { get; set; }

        public FichaFoto()
        {
            NameFotoActual = "";
            FotoBinario = null;
            IsEliminar = false;
        }
    }
}
