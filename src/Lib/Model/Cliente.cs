/*
 * Client profile data that stores the birth date as text and splits it into day, month and year on
 * demand.
 */
using System;

namespace Fenroza.Lib.Model
{
    public class Cliente
    {
        public int PaisId { get; set; }
        public int TipoPersonaId { get; set; }
        public string Identificacion { get; set; }
        public string NombreOrRazonSocial { get; set; }
        public string DireccionFiscal { get; set; }
        public string FechaDeNacimiento { get; set; }
        public int GeneroId { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
        public string DireccionDeEnvioPredeterminada { get; set; }
        public string TokenSecurity { get; set; }

        /// <summary>
        /// Each getter parses FechaDeNacimiento again with DateTime.Parse under the current
        /// culture; for example, "1990-03-07" gives "07", "03" and "1990". Null or unparsable text
        /// throws.
        /// </summary>
        internal string GetDiaDeFechaDeNacimiento()
        {
            return DateTime.Parse(FechaDeNacimiento).ToString("dd");
        }
        internal string GetMesDeFechaDeNacimiento()
        {
            return DateTime.Parse(FechaDeNacimiento).ToString("MM");
        }
        internal string GetYearDeFechaDeNacimiento()
        {
            return DateTime.Parse(FechaDeNacimiento).ToString("yyyy");
        }
    }
}
