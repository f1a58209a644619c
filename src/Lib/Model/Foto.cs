/*
 * Holds a single SourceFoto string and no other state.
 */
namespace Fenroza.Lib.Model
{
    public class Foto
    {
        public string SourceFoto { get; set; }
    }
}
