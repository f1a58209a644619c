/*
 * One working-hours block of a branch for a given day, stored both as text and as hour and minute
 * numbers.
 */
namespace Fenroza.Lib.Model
{
   public class SucursalHorarioDeTrabajo
   {
      public int     SucursalId           { get; set; }
      public int     DiaNumero            { get; set; }
      public string  DiaNombre            { get; set; }
      public string  HoraInicio           { get; set; }
      public int     HoraInicioHora       { get; set; }
      public int     HoraInicioMinutos    { get; set; }
      public string  HoraFinal            { get; set; }
      public int     HoraFinalHora        { get; set; }
      public int     HoraFinalMinutos     { get; set; }
      //------------------------------------------------------------------
      public SucursalHorarioDeTrabajo()
      {
         SucursalId = 0;
      }
      //------------------------------------------------------------------
      public override string ToString()
      {
         // Uses only the numeric fields, with hours unpadded and minutes padded to two digits.
         // "Lunes", 8, 0, 17, 30 gives "Lunes 8:00 - 17:30". HoraInicio and HoraFinal are ignored
         // here.
         return DiaNombre + " " + HoraInicioHora.ToString() + ":" + HoraInicioMinutos.ToString("00") + " - " + HoraFinalHora.ToString() + ":" + HoraFinalMinutos.ToString("00");
      }
      //------------------------------------------------------------------
   }
}
