/*
 * Email-based payment account of a company, with IsPayPal and IsZelle flags and a currency.
 */
namespace Fenroza.Lib.Model
{
    public class EmpresaCuentaPayPal
    {
        public int Id { get; set; }
        public int EmpresaId { get; set; }
        public string Email { get; set; }
        public int TipoDeMonedaId { get; set; }
        public string TipoDeMonedaNombre { get; set; }
        public bool IsActivo { get; set; }
        public bool IsPayPal { get; set; }
        public bool IsZelle { get; set; }

        /// <summary>
        /// Defaults to an active account with IsPayPal true and IsZelle false. Nothing here keeps
        /// the two flags exclusive.
        /// </summary>
        public EmpresaCuentaPayPal()
        {
            Id = 0;
            EmpresaId = 0;
            Email = "";
            TipoDeMonedaId = 0;
            IsActivo = true;
            IsPayPal = true;
            IsZelle = false;
        }
    }
}
