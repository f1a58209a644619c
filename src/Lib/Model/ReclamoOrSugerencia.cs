/*
 * Holds one complaint or suggestion with the sender's identity and contact data, the subject and
 * text, the reply state and a rating type. It also carries the app and device data attached to it.
 * Dates and type names come as ready strings, and nothing here parses or checks them.
 */
namespace Fenroza.Lib.Model
{
   public class ReclamoOrSugerencia
   {
      public int     ReclamoOrSugerenciaId         { get; set; }
      public string  MensajeFechaAndHora           { get; set; }
      public string  Identificacion                { get; set; }
      public string  SourceFotoPersona             { get; set; }
      public string  NombreOrRazonSocial           { get; set; }
      public string  DireccionFiscal               { get; set; }
      public string  Telefono                      { get; set; }
      public string  Email                         { get; set; }
      public string  TipoDePersona                 { get; set; }
      public string  TipoDeGenero                  { get; set; }
      public string  Pais                          { get; set; }
      public string  Asunto                        { get; set; }
      public string  Descripcion                   { get; set; }
      /// <summary>
      /// Reply state as given; ColorStatusRespuesta is a separate stored value and is not derived
      /// from this flag.
      /// </summary>
      public bool    IsRespondido                  { get; set; }
      public string  ColorStatusRespuesta          { get; set; }
      public string  Respuesta                     { get; set; }
      public string  RespondidoPor                 { get; set; }
      public string  RespondidoFecha               { get; set; }
      public string  TipoReclamoNombre             { get; set; }
      public string  TipoReclamoColor              { get; set; }
      /// <summary>
      /// The rating type is copied flat as id, name, score and color, matching the fields of
      /// TipoDeCalificacion.
      /// </summary>
      public int     TipoDeCalificacionId          { get; set; }
      public string  TipoDeCalificacionNombre      { get; set; }
      public int     TipoDeCalificacionPuntaje     { get; set; }
      public string  TipoDeCalificacionColor       { get; set; }
      /// <summary>
      /// App name and version, device maker and model, and OS name and version are all kept as
      /// plain strings.
      /// </summary>
      public string  AppName                       { get; set; }
      public string  AppVersion                    { get; set; }
      public string  DispositivoManufacturer       { get; set; }
      public string  DispositivoModel              { get; set; }
      public string  SistemaOperativoNombre        { get; set; }
      public string  SistemaOperativoVersion       { get; set; }
      //------------------------------------------------------------------
      public ReclamoOrSugerencia()
      {
      }
      //------------------------------------------------------------------
   }
}
