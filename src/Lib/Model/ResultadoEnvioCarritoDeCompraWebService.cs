/*
 * Cart-submission result returning a WhatsApp number and message text.
 */
namespace Fenroza.Lib.Model
{
   public class ResultadoEnvioCarritoDeCompraWebService : ResultadoWebService
   {
      public string NumeroWhatsApp  { get; set; }
      public string MensajeWhatsApp { get; set; }
   }
}
