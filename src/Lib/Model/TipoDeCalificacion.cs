/*
 * Rating type with a name, a numeric score and a display color; a received reply carries a list of
 * these.
 */
namespace Fenroza.Lib.Model
{
   public class TipoDeCalificacion
   {
      public int     Id                      { get; set; }
      public string  Nombre                  { get; set; }
      public int     Puntaje                 { get; set; }
      public string  Color                   { get; set; }
      //------------------------------------------------------------------
   }
}
