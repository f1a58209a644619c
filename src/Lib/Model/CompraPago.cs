/*
 * Payment line of a purchase; its setters are internal, so only code in this assembly can fill it.
 */
namespace Fenroza.Lib.Model
{
    public class CompraPago
    {
        public int TipoPagoId { get; internal set; }
        public int EmpresaEntidadBancariaId { get; internal set; }
        public string Referencia { get; internal set; }
        public decimal Monto { get; internal set; }
    }
}
