/*
 * One account of a payment method: Datos display text, TipoPagoId, bank or PayPal account ids, and
 * two flags for what the payment must include.
 */
namespace Fenroza.Lib.Model
{
    public class MedioDePagoAceptadoCuenta
    {
        public string Datos { get; set; }
        public int TipoPagoId { get; set; }
        public int EmpresaCuentaBancariaId { get; set; }
        public int EmpresaCuentaPayPalId { get; set; }
        public bool IsRequiereNumeroDeReferencia { get; set; }
        public bool IsRequiereComprobanteDePago { get; set; }
    }
}
