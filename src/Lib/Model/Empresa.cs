/*
 * Company profile as read by the app: identity, country, two sets of currency fields, title-bar
 * colours, status flags and a link to the online store. Cart classes read
 * MostrarPrecioTipoMonedaSimbolo from WebService.Empresa. CarritoDeCompraEmpresa keeps its own
 * MontoMinimoFacturadoCarritoDeCompra under the same name as the one here.
 */
using Fenroza.Lib.DinamicLink.Base;

namespace Fenroza.Lib.Model
{
    public class Empresa
    {
        public int EmpresaId { get; set; }
        public string Nombre { get; set; }
        public string ColorMenu { get; set; }
        public string SourceBanner { get; set; }
        public string SourceFotoMenu { get; set; }
        public string SourceLogo { get; set; }
        public int PaisId { get; set; }
        public string PaisNombre { get; set; }
        public string SourceIconoPais { get; set; }
        /// <summary>
        /// The EstablecerPrecio and MostrarPrecio fields are separate id, name and symbol triples.
        /// Nothing here converts between them or uses MontoAlCambio.
        /// </summary>
        public int EstablecerPrecioTipoMonedaId { get; set; }
        public string EstablecerPrecioTipoMonedaNombre { get; set; }
        public string EstablecerPrecioTipoMonedaSimbolo { get; set; }
        public int MostrarPrecioTipoMonedaId { get; set; }
        public string MostrarPrecioTipoMonedaNombre { get; set; }
        public string MostrarPrecioTipoMonedaSimbolo { get; set; }
        public decimal MontoAlCambio { get; set; }
        public int TipoDeEmpresaId { get; set; }
        public string TipoDeEmpresaNombre { get; set; }
        public string ColorFondoBarraDeTitulo { get; set; }
        public string ColorTextoBarraDeTitulo { get; set; }
        public string ColorTextoSinSeleccionarBarraDeTitulo { get; set; }
        public bool IsRegistroVerificado { get; set; }
        public bool IsRegistroAprobado { get; set; }
        public bool IsActiva { get; set; }
        public bool IsPrivada { get; set; }
        public bool IsBloqueada { get; set; }
        public bool IsServicioDesactivado { get; set; }
        public bool IsDesactivadaPorPagoServicio { get; set; }
        public bool IsStockPublico { get; set; }
        public bool IsPrecioPublico { get; set; }
        public bool IsEliminada { get; set; }
        public decimal MontoMinimoFacturadoCarritoDeCompra { get; set; }
        public string UrlWebSelectorColorHex { get; set; }
        public string StatusNombre { get; set; }
        public string StatusColorFondo { get; set; }
        public string StatusColorTexto { get; set; }
        public DynamicLink TiendaOnlineDynamicLink { get; set; }

        /// <summary>
        /// Ids start at 0, and TiendaOnlineDynamicLink is created so it is non-null right after
        /// construction. Strings, MontoAlCambio and MostrarPrecioTipoMonedaId keep their default
        /// values.
        /// </summary>
        public Empresa()
        {
            this.EmpresaId = 0;
            this.PaisId = 0;
            this.EstablecerPrecioTipoMonedaId = 0;
            this.TipoDeEmpresaId = 0;
            this.TiendaOnlineDynamicLink = new DynamicLink();
        }
    }
}
