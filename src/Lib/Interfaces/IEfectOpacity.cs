/*
 * Contract for a type exposing a readable and writable decimal ValueOpacity.
 */
namespace Fenroza.Lib.Interfaces
{
    public interface IEfectOpacity
    {
        decimal ValueOpacity { get; set; }
    }
}
