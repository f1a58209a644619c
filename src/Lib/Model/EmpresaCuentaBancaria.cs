/*
 * Bank account of a company, with an IsPagoMovil flag and a phone number that goes with it.
 */
namespace Fenroza.Lib.Model
{
    public class EmpresaCuentaBancaria
    {
        public int EmpresaCuentaBancariaId { get; set; }
        public int PaisId { get; set; }
        public int TipoPersonaId { get; set; }
        public string TipoPersonaNombre { get; set; }
        public string TipoPersonaPrefijo { get; set; }
        public string Identificacion { get; set; }
        public string NombreOrRazonSocial { get; set; }
        public string NumeroDeCuenta { get; set; }
        public int EntidadBancariaId { get; set; }
        public string EntidadBancariaNombre { get; set; }
        public int TipoDeMonedaId { get; set; }
        public string TipoDeMonedaNombre { get; set; }
        public bool IsPagoMovil { get; set; }
        public string NumeroTelefonoPagoMovil { get; set; }
        public bool IsActivo { get; set; }

        /// <summary>
        /// New accounts start with zero ids, IsPagoMovil false and IsActivo true.
        /// NumeroTelefonoPagoMovil stays null until it is set, and nothing here requires it when
        /// IsPagoMovil is true.
        /// </summary>
        public EmpresaCuentaBancaria()
        {
            EmpresaCuentaBancariaId = 0;
            TipoPersonaId = 0;
            EntidadBancariaId = 0;
            TipoDeMonedaId = 0;
            IsPagoMovil = false;
            IsActivo = true;
        }
    }
}
