/*
 * Password-change result that also returns the client's new security token.
 */
namespace Fenroza.Lib.Model
{
   public class ResultadoCambioDePassword : ResultadoWebService
   {
      public string ClienteTokenSecurityNuevo { get; set; }
   }
}
