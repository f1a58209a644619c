/*
 * Bank account summary with a helper that joins the person-type prefix to the identification.
 */
namespace Fenroza.Lib.Model
{
    public class EmpresaEntidadBancaria
    {
        public int EmpresaEntidadBancariaId { get; set; }
        public string TipoPersonaPrefijo { get; set; }
        public string Identificacion { get; set; }
        public string NombreOrRazonSocial { get; set; }
        public string NumeroDeCuenta { get; set; }
        public string EntidadBancariaNombre { get; set; }

        /// <summary>
        /// Plain concatenation with no separator, so "J" and "12345" give "J12345". A null part
        /// counts as empty.
        /// </summary>
        internal string getIdentificacionConTipoPersona()
        {
            return TipoPersonaPrefijo + Identificacion;
        }
    }
}
