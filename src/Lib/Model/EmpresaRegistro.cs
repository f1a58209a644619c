/*
 * Registration data for a company: business fields, colours, flags, child lists and three image
 * slots typed as object. The constructor fills in defaults, so a new record can be edited before
 * any field is set.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class EmpresaRegistro
    {
        public int EmpresaId { get; set; }
        public int PaisId { get; set; }
        public int TipoDeEmpresaId { get; set; }
        public int EstablecerPrecioTipoMonedaId { get; set; }
        public int MostrarPrecioTipoMonedaId { get; set; }
        public decimal MontoAlCambio { get; set; }
        public string NombreComercial { get; set; }
        public string RazonSocial { get; set; }
        public string SourceFotoBanner { get; set; }
        public string SourceFotoDelMenu { get; set; }
        public string SourceLogo { get; set; }
        public string ColorDeFondoDelLogo { get; set; }
        public string ColorDeFodoEnTitulos { get; set; }
        public string ColorDeTextoEnTitulos { get; set; }
        public string ColorDeIconosSinSeleccionar { get; set; }
        public bool IsActiva { get; set; }
        public bool IsPrivada { get; set; }
        public bool IsStockPublico { get; set; }
        public bool IsPrecioPublico { get; set; }
        public List<EmpresaGrupo> Grupos { get; set; }
        public List<EmpresaCuentaBancaria> CuentasBancarias { get; set; }
        public List<EmpresaCuentaPayPal> CuentasPayPal { get; set; }
        public List<RedSocial> RedesSociales { get; set; }
        public List<EnlaceDeInteres> EnlacesDeInteres { get; set; }
        /// <summary>
        /// These are typed as object, so they can hold any payload, and they stay null until they
        /// are set.
        /// </summary>
        public object FotoBannerBinario { get; set; }
        public object FotoDelMenuBinario { get; set; }
        public object LogoBinario { get; set; }
        public decimal MontoMinimoFacturadoCarritoDeCompra { get; set; }
        public bool IsPagoEnEfectivo { get; set; }
        public bool IsPagoPorPuntoDeVentaInalambrico { get; set; }

        /// <summary>
        /// MontoMinimoFacturadoCarritoDeCompra starts at zero, the same default as in
        /// CarritoDeCompraEmpresa.
        /// </summary>
        public EmpresaRegistro()
        {
            EmpresaId = 0;
            PaisId = 0;
            TipoDeEmpresaId = 0;
            EstablecerPrecioTipoMonedaId = 0;
            MostrarPrecioTipoMonedaId = 0;
            MontoMinimoFacturadoCarritoDeCompra = decimal.Zero;
            // The colours default to six-digit hex strings in #RRGGBB form.
            ColorDeFondoDelLogo = "#FFFFFF";
            ColorDeFodoEnTitulos = "#FFFFFF";
            ColorDeTextoEnTitulos = "#000000";
            ColorDeIconosSinSeleccionar = "#80838C";
            // IsActiva and IsPrecioPublico start true; IsPrivada, IsStockPublico and both IsPago
            // flags start false.
            IsActiva = true;
            IsPrivada = false;
            IsStockPublico = false;
            IsPrecioPublico = true;
            // Every child list starts empty, so callers can Add items without null checks.
            Grupos = new List<EmpresaGrupo>();
            CuentasBancarias = new List<EmpresaCuentaBancaria>();
            CuentasPayPal = new List<EmpresaCuentaPayPal>();
            RedesSociales = new List<RedSocial>();
            EnlacesDeInteres = new List<EnlaceDeInteres>();
            TipoDeEmpresaId = 0;
            FotoBannerBinario = null;
            FotoDelMenuBinario = null;
            LogoBinario = null;
            IsPagoPorPuntoDeVentaInalambrico = false;
            IsPagoEnEfectivo = false;
        }
    }
}
