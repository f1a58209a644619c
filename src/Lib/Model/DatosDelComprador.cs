/*
 * Buyer contact and delivery fields, with the coordinates kept as strings.
 */
namespace Fenroza.Lib.Model
{
    public class DatosDelComprador
    {
        public int TipoPersonaId { get; set; }
        public string Identificacion { get; set; }
        public string NombreOrRazonSocial { get; set; }
        public string DireccionFiscal { get; set; }
        public string DireccionDeEnvio { get; set; }
        public string PuntoDeReferencia { get; set; }
        public string Observacion { get; set; }
        public int TipoGeneroId { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public bool IsGuardarDatos { get; set; }

        /// <summary>
        /// Every string starts as "" rather than null, so callers can read or concatenate any field
        /// without null checks. Both ids start at 0, and IsGuardarDatos defaults to true until it
        /// is cleared.
        /// </summary>
        public DatosDelComprador()
        {
            TipoPersonaId = 0;
            Identificacion = "";
            NombreOrRazonSocial = "";
            DireccionFiscal = "";
            DireccionDeEnvio = "";
            PuntoDeReferencia = "";
            Observacion = "";
            TipoGeneroId = 0;
            Telefono = "";
            Email = "";
            Latitud = "";
            Longitud = "";
            IsGuardarDatos = true;
        }
    }
}
