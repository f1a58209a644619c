// Sustituto del API web de la tienda (scripts PHP): arma, desde las filas del almacén, los objetos que la app lee (Empresa, UserSesion, ProductoBuscado, Hashtag…).
using System.Globalization;
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Constructores compartidos por varias áreas: devuelven JsonObject nuevos con los nombres exactos de los
    /// modelos de src/Lib/Model, con URLs absolutas y sin null en listas, números ni lógicos (endpoints.md §0.3, §14).
    /// </summary>
    public static class Vistas
    {
        // ---------------------------------------------------------------- empresas

        /// <summary>Activa, no eliminada y, si es privada, solo para quien tiene algún permiso en ella.</summary>
        public static bool EmpresaVisible(Peticion p, JsonObject empresa)
        {
            if (empresa == null || !empresa.Bool("IsActiva") || empresa.Bool("IsEliminada")) return false;
            return !empresa.Bool("IsPrivada") || (p.Cliente != null && p.Datos.PermisosDe(p.ClienteId, empresa.Entero("EmpresaId")).Count > 0);
        }

        /// <summary>El modelo Empresa (§14) de una fila de la tabla Empresas.</summary>
        public static JsonObject Empresa(Peticion p, JsonObject fila)
        {
            int id = fila.Entero("EmpresaId");
            var pais = p.Datos.Buscar("Paises", "Id", fila.Entero("PaisId"));
            var tipo = p.Datos.Buscar("TiposDeEmpresas", "Id", fila.Entero("TipoDeEmpresaId"));
            var establecer = p.Datos.Buscar("TiposDeMonedas", "Id", fila.Entero("EstablecerPrecioTipoMonedaId"));
            var mostrar = p.Datos.Buscar("TiposDeMonedas", "Id", fila.Entero("MostrarPrecioTipoMonedaId"));

            string status = "Abierta", colorStatus = "Green";
            if (!fila.Bool("IsRegistroAprobado")) { status = "En revisión"; colorStatus = "Orange"; }
            else if (fila.Bool("IsBloqueada") || fila.Bool("IsServicioDesactivado") || fila.Bool("IsDesactivadaPorPagoServicio")) { status = "Suspendida"; colorStatus = "Red"; }

            string nombre = fila.Texto("Nombre");
            return new JsonObject
            {
                ["EmpresaId"] = id,
                ["Nombre"] = nombre,
                ["ColorMenu"] = fila.Texto("ColorMenu"),
                ["SourceBanner"] = p.Url(fila.Texto("SourceBanner")),
                ["SourceFotoMenu"] = p.Url(fila.Texto("SourceFotoMenu")),
                ["SourceLogo"] = p.Url(fila.Texto("SourceLogo")),
                ["PaisId"] = fila.Entero("PaisId"),
                ["PaisNombre"] = pais.Texto("Nombre"),
                ["SourceIconoPais"] = p.Url(pais.Texto("SourceIcono")),
                ["EstablecerPrecioTipoMonedaId"] = fila.Entero("EstablecerPrecioTipoMonedaId"),
                ["EstablecerPrecioTipoMonedaNombre"] = establecer.Texto("Nombre"),
                ["EstablecerPrecioTipoMonedaSimbolo"] = establecer.Texto("Simbolo"),
                ["MostrarPrecioTipoMonedaId"] = fila.Entero("MostrarPrecioTipoMonedaId"),
                ["MostrarPrecioTipoMonedaNombre"] = mostrar.Texto("Nombre"),
                ["MostrarPrecioTipoMonedaSimbolo"] = mostrar.Texto("Simbolo"),
                ["MontoAlCambio"] = fila.Decimal("MontoAlCambio"),
                ["TipoDeEmpresaId"] = fila.Entero("TipoDeEmpresaId"),
                ["TipoDeEmpresaNombre"] = tipo.Texto("Nombre"),
                ["ColorFondoBarraDeTitulo"] = fila.Texto("ColorFondoBarraDeTitulo"),
                ["ColorTextoBarraDeTitulo"] = fila.Texto("ColorTextoBarraDeTitulo"),
                ["ColorTextoSinSeleccionarBarraDeTitulo"] = fila.Texto("ColorTextoSinSeleccionarBarraDeTitulo"),
                ["IsRegistroVerificado"] = fila.Bool("IsRegistroVerificado"),
                ["IsRegistroAprobado"] = fila.Bool("IsRegistroAprobado"),
                ["IsActiva"] = fila.Bool("IsActiva"),
                ["IsPrivada"] = fila.Bool("IsPrivada"),
                ["IsBloqueada"] = fila.Bool("IsBloqueada"),
                ["IsServicioDesactivado"] = fila.Bool("IsServicioDesactivado"),
                ["IsDesactivadaPorPagoServicio"] = fila.Bool("IsDesactivadaPorPagoServicio"),
                ["IsStockPublico"] = fila.Bool("IsStockPublico"),
                ["IsPrecioPublico"] = fila.Bool("IsPrecioPublico"),
                ["IsEliminada"] = fila.Bool("IsEliminada"),
                ["MontoMinimoFacturadoCarritoDeCompra"] = fila.Decimal("MontoMinimoFacturadoCarritoDeCompra"),
                ["UrlWebSelectorColorHex"] = fila.Texto("UrlWebSelectorColorHex"),
                ["StatusNombre"] = status,
                ["StatusColorFondo"] = colorStatus,
                ["StatusColorTexto"] = "White",
                ["TiendaOnlineDynamicLink"] = new JsonObject
                {
                    ["Uri"] = EnlaceProfundo(p, "tienda", id, null),
                    ["Title"] = nombre,
                    ["Subject"] = nombre,
                    ["Text"] = "Visita la tienda online de " + nombre + " en Fenroza"
                }
            };
        }

        /// <summary>Enlace que abre la app en una tienda o un producto (endpoints.md §9: acctionName, empresaId, productoCodigo).</summary>
        public static string EnlaceProfundo(Peticion p, string accion, int empresaId, string productoCodigo)
        {
            string uri = p.UrlBase + "app?acctionName=" + accion + "&empresaId=" + empresaId;
            if (!string.IsNullOrEmpty(productoCodigo)) uri += "&productoCodigo=" + Uri.EscapeDataString(productoCodigo);
            return uri;
        }

        // ---------------------------------------------------------------- sesión

        /// <summary>El modelo UserSesion (§1.1) de un cliente, con su token y sus permisos en la empresa dada.</summary>
        public static JsonObject UserSesion(Peticion p, JsonObject cliente, string token, int empresaId)
        {
            var tipoPersona = p.Datos.Buscar("TiposDePersonas", "Id", cliente.Entero("TipoPersonaId"));
            var permisos = new JsonArray();
            foreach (int id in p.Datos.PermisosDe(cliente.Entero("ClienteId"), empresaId)) permisos.Add(id);
            var sesion = Respuesta.Exito("", cliente.Entero("ClienteId"));
            sesion["ClienteId"] = cliente.Entero("ClienteId");
            sesion["PrefijoTipoPersona"] = tipoPersona.Texto("Prefijo");
            sesion["Identificacion"] = cliente.Texto("Identificacion");
            sesion["Nombre"] = cliente.Texto("NombreOrRazonSocial");
            sesion["DireccionDeEnvio"] = cliente.Texto("DireccionDeEnvioPredeterminada");
            sesion["TokenSecurity"] = token;
            sesion["IsRegistrarClientes"] = false;
            sesion["IsCorreoVerificado"] = cliente.Bool("IsCorreoVerificado");
            sesion["IsInvitado"] = false;
            sesion["Permisos"] = permisos;
            sesion["SourceFotoDePerfil"] = p.Url(cliente.Texto("SourceFotoDePerfil"));
            sesion["UrlApiRestService"] = null;
            return sesion;
        }

        // ---------------------------------------------------------------- productos

        /// <summary>Filas de inventario activas del producto en sucursales activas de su empresa (del grupo, si grupoId ≠ 0).</summary>
        public static List<(JsonObject Inventario, JsonObject Sucursal)> InventarioVisible(Peticion p, JsonObject ficha, int grupoId)
        {
            var lista = new List<(JsonObject, JsonObject)>();
            foreach (var inv in p.Datos.Filas("InventarioProductos"))
            {
                if (inv.Entero("ProductoId") != ficha.Entero("Id") || !inv.Bool("IsActivo")) continue;
                var suc = p.Datos.Buscar("Sucursales", "SucursalId", inv.Entero("SucursalId"));
                if (suc == null || !suc.Bool("IsActiva") || suc.Entero("EmpresaId") != ficha.Entero("EmpresaId")) continue;
                if (grupoId != 0 && suc.Entero("EmpresaGrupoId") != grupoId) continue;
                lista.Add((inv, suc));
            }
            return lista;
        }

        /// <summary>Fichas activas de la empresa que se venden en alguna sucursal activa (del grupo, si grupoId ≠ 0).</summary>
        public static List<JsonObject> ProductosVisibles(Peticion p, int empresaId, int grupoId) =>
            p.Datos.Filas("Fichas")
                .Where(f => f.Entero("EmpresaId") == empresaId && f.Bool("IsActivo") && InventarioVisible(p, f, grupoId).Count > 0)
                .ToList();

        /// <summary>Ficha con el hashtag de portada: asignado, por su línea/sub-línea, o entre sus NombresDeHashtag.</summary>
        public static bool FichaConHashtag(JsonObject ficha, JsonObject hashtag)
        {
            if (ficha.Entero("EmpresaId") != hashtag.Entero("EmpresaId")) return false;
            if (hashtag.Entero("Id") != 0 && ficha.Entero("HashtagDePortadaId") == hashtag.Entero("Id")) return true;
            int linea = hashtag.Entero("LineaId"), subLinea = hashtag.Entero("SubLineaId");
            if (linea != 0 && ficha.Entero("LineaId") == linea && (subLinea == 0 || ficha.Entero("SubLineaId") == subLinea)) return true;
            string nombre = hashtag.Texto("Nombre").TrimStart('#');
            return nombre != "" && ficha.Textos("NombresDeHashtag").Any(n => string.Equals(n.TrimStart('#'), nombre, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Icono de existencia que trae la app (§12): 0, 1–3, 4–7, 8 o más.</summary>
        public static string ImagenDeStock(int stock) =>
            stock <= 0 ? "orden0stock.png" : stock <= 3 ? "orden1stock.png" : stock <= 7 ? "orden2stock.png" : "orden3stock.png";

        /// <summary>Precio de una fila de inventario en la moneda en que la empresa muestra precios (MontoAlCambio).</summary>
        public static decimal PrecioMostrado(JsonObject empresa, JsonObject inventario)
        {
            decimal precio = inventario.Decimal("Precio");
            int establecer = empresa.Entero("EstablecerPrecioTipoMonedaId"), mostrar = empresa.Entero("MostrarPrecioTipoMonedaId");
            int moneda = inventario.Bool("IsEstablecerPrecioTipoMonedaEmpresa") || inventario.Entero("EstablecerPrecioTipoMonedaId") == 0
                ? establecer : inventario.Entero("EstablecerPrecioTipoMonedaId");
            if (moneda != mostrar && moneda == establecer && empresa.Decimal("MontoAlCambio") > 0)
                return Math.Round(precio * empresa.Decimal("MontoAlCambio"), 2);
            return precio;
        }

        /// <summary>
        /// El modelo ProductoBuscado (§14) de una ficha: sus sucursales (ordenadas por existencia), fotos, hashtags,
        /// similares y si es favorito del cliente del token (tabla Favoritos: {ClienteId, EmpresaId, Codigo}).
        /// Las fotos van como URL absoluta; quien responda pone DirectorioFotosProductos/Sucursales = "".
        /// </summary>
        public static JsonObject ProductoBuscado(Peticion p, JsonObject ficha, int grupoId = 0)
        {
            int empresaId = ficha.Entero("EmpresaId");
            var empresa = p.Datos.Empresa(empresaId) ?? new JsonObject();
            var hashtag = p.Datos.Buscar("Hashtags", "Id", ficha.Entero("HashtagDePortadaId"));
            if (hashtag != null && hashtag.Bool("IsEliminado")) hashtag = null;

            var sucursales = new JsonArray();
            int stockTotal = 0;
            decimal precio = 0m;
            var filas = InventarioVisible(p, ficha, grupoId).OrderByDescending(x => x.Inventario.Decimal("Stock")).ToList();
            foreach (var (inv, suc) in filas)
            {
                int stock = inv.Entero("Stock");
                decimal precioSucursal = PrecioMostrado(empresa, inv);
                stockTotal += Math.Max(stock, 0);
                if (stock > 0 && (precio == 0m || precioSucursal < precio)) precio = precioSucursal;
                sucursales.Add(ProductoBuscadoSucursal(p, suc, stock, precioSucursal, ficha.Texto("Requisitos")));
            }
            if (precio == 0m && filas.Count > 0) precio = filas.Min(x => PrecioMostrado(empresa, x.Inventario));

            var fotos = new JsonArray();
            foreach (string foto in ficha.Textos("Fotos").Where(f => f != "")) fotos.Add(new JsonObject { ["SourceFoto"] = p.Url(foto) });
            var nombres = new JsonArray();
            foreach (string n in ficha.Textos("NombresDeHashtag").Where(n => n != "")) nombres.Add(n);

            string generico = ficha.Texto("Generico");
            int similares = generico == "" ? 0 : ProductosVisibles(p, empresaId, grupoId)
                .Count(f => f.Entero("Id") != ficha.Entero("Id") && string.Equals(f.Texto("Generico").Trim(), generico.Trim(), StringComparison.OrdinalIgnoreCase));

            bool favorito = p.Cliente != null && p.Datos.Filas("Favoritos").Any(f => f.Entero("ClienteId") == p.ClienteId
                && f.Entero("EmpresaId") == empresaId && f.Texto("Codigo") == ficha.Texto("Codigo"));

            return new JsonObject
            {
                ["Id"] = ficha.Entero("Id"),
                ["EmpresaId"] = empresaId,
                ["Codigo"] = ficha.Texto("Codigo"),
                ["Nombre"] = ficha.Texto("Nombre"),
                ["Descripcion"] = ficha.Texto("Descripcion"),
                ["HashtagDePortadaId"] = hashtag == null ? 0 : hashtag.Entero("Id"),
                ["HashtagDePortadaNombre"] = hashtag.Texto("Nombre"),
                ["NombresDeHashtag"] = nombres,
                ["Generico"] = generico,
                ["TipoIvaPorcentaje"] = ficha.Decimal("TipoIvaPorcentaje"),
                ["Stock"] = stockTotal,
                ["ImagenDeStock"] = ImagenDeStock(stockTotal),
                ["Precio"] = precio,
                ["IsProductoDestacado"] = ficha.Bool("IsProductoDestacado"),
                ["DestacadoColor"] = ficha.Texto("DestacadoColor"),
                ["IsActivo"] = ficha.Bool("IsActivo"),
                ["IsProductoFavorito"] = favorito,
                ["Requisitos"] = ficha.Texto("Requisitos"),
                ["CantSimilares"] = similares,
                ["SourceFoto"] = fotos.Count > 0 ? fotos[0]["SourceFoto"].Texto() : "",
                ["Sucursales"] = sucursales,
                ["Fotos"] = fotos
            };
        }

        /// <summary>Una sucursal en la vista de un producto (ProductoBuscadoSucursal, §14).</summary>
        public static JsonObject ProductoBuscadoSucursal(Peticion p, JsonObject sucursal, int stock, decimal precio, string requisitos)
        {
            bool abierta = SucursalAbierta(sucursal, DateTime.Now);
            string latitud = sucursal.Texto("Latidud"), longitud = sucursal.Texto("Longitud");
            return new JsonObject
            {
                ["SucursalId"] = sucursal.Entero("SucursalId"),
                ["SucursalNombre"] = sucursal.Texto("NombreComercial"),
                ["SucursalIdentificacionConTipo"] = IdentificacionConTipo(p, sucursal.Entero("TipoPersonaId"), sucursal.Texto("Identificacion")),
                ["SucursalDireccion"] = sucursal.Texto("DireccionComercial"),
                ["SucursalHorarioDeTrabajo"] = HorarioDeTrabajo(sucursal),
                ["SucursalColor"] = sucursal.Texto("Color"),
                ["SucursalSourceFoto"] = p.Url(sucursal.Texto("SourceFotoSucursal")),
                ["SucursalCoordenadas"] = latitud == "" ? "" : latitud + "," + longitud,
                ["SucursalLatitud"] = (double)sucursal.Decimal("Latidud"),
                ["SucursalLongitud"] = (double)sucursal.Decimal("Longitud"),
                ["Stock"] = stock,
                ["ImagenDeStock"] = ImagenDeStock(stock),
                ["Precio"] = precio,
                ["Requisitos"] = requisitos ?? "",
                ["IsAbierto"] = abierta,
                ["StatusNombre"] = abierta ? "Abierto" : sucursal.Bool("IsCerradaPorCualquierMotivo") && sucursal.Texto("MotivoDelCierre") != ""
                    ? "Cerrado: " + sucursal.Texto("MotivoDelCierre") : "Cerrado",
                ["StatusColorTexto"] = abierta ? "Green" : "Red",
                ["IsHabilitadoAgregarProductoAlCarrito"] = abierta && stock > 0
            };
        }

        /// <summary>"J-12345678-9": prefijo del tipo de persona y el número.</summary>
        public static string IdentificacionConTipo(Peticion p, int tipoPersonaId, string identificacion)
        {
            string prefijo = p.Datos.Buscar("TiposDePersonas", "Id", tipoPersonaId).Texto("Prefijo");
            return prefijo == "" ? identificacion : prefijo + "-" + identificacion;
        }

        /// <summary>
        /// Abierta ahora: activa, no cerrada por algún motivo, y 24 horas o un bloque de BloquesHorarioDeTrabajo del día
        /// (DiaNumero 0 = lunes … 6 = domingo) que cubre la hora.
        /// </summary>
        public static bool SucursalAbierta(JsonObject sucursal, DateTime ahora)
        {
            if (!sucursal.Bool("IsActiva") || sucursal.Bool("IsCerradaPorCualquierMotivo")) return false;
            if (sucursal.Bool("Is24Horas")) return true;
            int dia = ((int)ahora.DayOfWeek + 6) % 7;
            int minuto = ahora.Hour * 60 + ahora.Minute;
            return sucursal.Lista("BloquesHorarioDeTrabajo").OfType<JsonObject>().Any(b => b.Entero("DiaNumero") == dia
                && minuto >= b.Entero("HoraInicioHora") * 60 + b.Entero("HoraInicioMinutos")
                && minuto <= b.Entero("HoraFinalHora") * 60 + b.Entero("HoraFinalMinutos"));
        }

        public static string HorarioDeTrabajo(JsonObject sucursal)
        {
            if (sucursal.Bool("Is24Horas")) return "Abierto las 24 horas";
            if (sucursal.Texto("HorarioDeTrabajo") != "") return sucursal.Texto("HorarioDeTrabajo");
            return string.Join(", ", sucursal.Lista("BloquesHorarioDeTrabajo").OfType<JsonObject>().Select(b =>
                b.Texto("DiaNombre") + " " + b.Entero("HoraInicioHora").ToString("00") + ":" + b.Entero("HoraInicioMinutos").ToString("00")
                + "-" + b.Entero("HoraFinalHora").ToString("00") + ":" + b.Entero("HoraFinalMinutos").ToString("00")));
        }

        // ---------------------------------------------------------------- portada

        /// <summary>El modelo Hashtag (§14) de una fila de Hashtags, con CantProductos contado.</summary>
        public static JsonObject Hashtag(Peticion p, JsonObject fila)
        {
            int cantidad = p.Datos.Filas("Fichas").Count(f => f.Bool("IsActivo") && FichaConHashtag(f, fila));
            return new JsonObject
            {
                ["Id"] = fila.Entero("Id"),
                ["Nombre"] = fila.Texto("Nombre"),
                ["EmpresaId"] = fila.Entero("EmpresaId"),
                ["IsActivo"] = fila.Bool("IsActivo"),
                ["IsEliminado"] = fila.Bool("IsEliminado"),
                ["ImageSource"] = p.Url(fila.Texto("ImageSource")),
                ["ImageBinario"] = null,
                ["ContViews"] = fila.Entero("ContViews"),
                ["CantProductos"] = cantidad,
                ["LineaId"] = fila.Entero("LineaId"),
                ["SubLineaId"] = fila.Entero("SubLineaId"),
                ["Orden"] = fila.Entero("Orden"),
                ["OrdenNuevo"] = fila.Entero("Orden")
            };
        }

        /// <summary>Hashtags de portada activos de la empresa, por Orden.</summary>
        public static JsonArray HashtagsDePortada(Peticion p, int empresaId, bool incluirInactivos = false)
        {
            var lista = new JsonArray();
            foreach (var h in p.Datos.Filas("Hashtags")
                         .Where(h => h.Entero("EmpresaId") == empresaId && !h.Bool("IsEliminado") && (incluirInactivos || h.Bool("IsActivo")))
                         .OrderBy(h => h.Entero("Orden")).ThenBy(h => h.Entero("Id")))
                lista.Add(Hashtag(p, h));
            return lista;
        }

        static DateTime? Fecha(string texto) =>
            DateTime.TryParse(texto, CultureInfo.InvariantCulture, DateTimeStyles.None, out var f) ? f : null;

        /// <summary>El modelo FotoDePortada (§14): NameFoto es la URL absoluta (Directorio va "").</summary>
        public static JsonObject FotoDePortada(Peticion p, JsonObject fila, DateTime hoy)
        {
            bool programada = fila.Bool("IsFechaProgramada");
            var inicio = Fecha(fila.Texto("FechaDeInicio"));
            var fin = Fecha(fila.Texto("FechaDeCulminacion"));
            bool caducada = programada && fin != null && hoy.Date > fin.Value.Date;
            bool enEspera = programada && inicio != null && hoy.Date < inicio.Value.Date;
            var grupo = p.Datos.Buscar("EmpresaGrupos", "Id", fila.Entero("EmpresaGrupoId"));
            var aplicacion = p.Datos.Buscar("Aplicaciones", "Id", fila.Entero("ApiKeyId"));
            return new JsonObject
            {
                ["Id"] = fila.Entero("Id"),
                ["Titulo"] = fila.Texto("Titulo"),
                ["SubTitulo"] = fila.Texto("SubTitulo"),
                ["Url"] = fila.Texto("Url"),
                ["Source"] = "",
                ["NameFoto"] = p.Url(fila.Texto("NameFoto")),
                ["NumeroDePosicion"] = "",
                ["ContViewsUrl"] = fila.Entero("ContViewsUrl"),
                ["IsSiempreMostrarPrimero"] = fila.Bool("IsSiempreMostrarPrimero"),
                ["EmpresaGrupoNombre"] = grupo == null ? "Todos los grupos" : grupo.Texto("Nombre"),
                ["ApiKeyNombre"] = aplicacion == null ? "Todas las aplicaciones" : aplicacion.Texto("Nombre"),
                ["IsFechaProgramada"] = programada,
                ["IsEnEspera"] = enEspera,
                ["IsIniciada"] = !caducada && !enEspera,
                ["IsCaducada"] = caducada,
                ["EmpresaId"] = fila.Entero("EmpresaId"),
                ["EmpresaGrupoId"] = fila.Entero("EmpresaGrupoId"),
                ["ApiKeyId"] = fila.Entero("ApiKeyId"),
                ["AppBuildString"] = fila.Texto("AppBuildString"),
                ["FechaDeInicio"] = fila.Texto("FechaDeInicio"),
                ["FechaDeCulminacion"] = fila.Texto("FechaDeCulminacion")
            };
        }

        /// <summary>
        /// Se muestra en la portada: no eliminada, iniciada y sin caducar, del grupo pedido (0 = todos) y, si apunta a una
        /// aplicación (ApiKeyId) o a una compilación (AppBuildString), solo a esa (comparada con InformacionClienteApi.App).
        /// </summary>
        public static bool FotoDePortadaVisible(Peticion p, JsonObject fila, int grupoId, DateTime hoy)
        {
            if (fila.Bool("IsEliminado")) return false;
            var foto = FotoDePortada(p, fila, hoy);
            if (!foto.Bool("IsIniciada")) return false;
            if (grupoId != 0 && fila.Entero("EmpresaGrupoId") != 0 && fila.Entero("EmpresaGrupoId") != grupoId) return false;
            var app = p.InformacionClienteApi.Objeto("App");
            if (fila.Texto("AppBuildString") != "" && fila.Texto("AppBuildString") != app.Texto("BuildString")) return false;
            if (fila.Entero("ApiKeyId") != 0)
            {
                var aplicacion = p.Datos.Buscar("Aplicaciones", "Id", fila.Entero("ApiKeyId"));
                if (aplicacion == null || aplicacion.Texto("PackageName") != app.Texto("PackageName")) return false;
            }
            return true;
        }

        // ---------------------------------------------------------------- redes y medios de pago

        /// <summary>Redes sociales de la empresa (EmpresaRedSocial + catálogo RedesSociales) como el modelo RedSocial.</summary>
        public static JsonArray RedesSociales(Peticion p, int empresaId, bool soloActivas = true)
        {
            var lista = new JsonArray();
            foreach (var r in p.Datos.Filas("EmpresaRedesSociales").Where(r => r.Entero("EmpresaId") == empresaId && (!soloActivas || r.Bool("IsActiva"))))
            {
                var catalogo = p.Datos.Buscar("RedesSociales", "RedSocialId", r.Entero("RedSocialId"));
                lista.Add(new JsonObject
                {
                    ["RedSocialId"] = r.Entero("RedSocialId"),
                    ["EmpresaRedSocialId"] = r.Entero("EmpresaRedSocialId"),
                    ["SourceIcono"] = p.Url(catalogo.Texto("SourceIcono")),
                    ["Color"] = catalogo.Texto("Color"),
                    ["Nombre"] = catalogo.Texto("Nombre"),
                    ["Url"] = r.Texto("Url"),
                    ["ContViews"] = r.Entero("ContViews"),
                    ["IsActiva"] = r.Bool("IsActiva")
                });
            }
            return lista;
        }

        /// <summary>Tipos de pago de MedioDePagoAceptadoCuenta.TipoPagoId (los define el servidor).</summary>
        public const int PagoEfectivo = 1, PagoTransferencia = 2, PagoMovil = 3, PagoPayPal = 4, PagoZelle = 5, PagoPuntoDeVenta = 6;

        /// <summary>
        /// Medios de pago aceptados, armados de la empresa (IsPagoEnEfectivo, IsPagoPorPuntoDeVentaInalambrico) y de sus
        /// cuentas activas en EmpresaCuentasBancarias (transferencia o pago móvil) y EmpresaCuentasPayPal (PayPal o Zelle).
        /// </summary>
        public static JsonArray MediosDePagosAceptados(Peticion p, JsonObject empresa)
        {
            int empresaId = empresa.Entero("EmpresaId");
            var medios = new JsonArray();

            void Agregar(string nombre, string icono, string descripcion, JsonArray cuentas)
            {
                if (cuentas.Count == 0) return;
                medios.Add(new JsonObject
                {
                    ["SourceIcono"] = p.Url(Fotos.CarpetaSemilla + "pagos/" + icono + ".png"),
                    ["Nombre"] = nombre,
                    ["Descripcion"] = descripcion,
                    ["Cuentas"] = cuentas
                });
            }

            JsonObject Cuenta(string datos, int tipo, int bancariaId, int payPalId, bool referencia) => new JsonObject
            {
                ["Datos"] = datos,
                ["TipoPagoId"] = tipo,
                ["EmpresaCuentaBancariaId"] = bancariaId,
                ["EmpresaCuentaPayPalId"] = payPalId,
                ["IsRequiereNumeroDeReferencia"] = referencia,
                ["IsRequiereComprobanteDePago"] = false
            };

            if (empresa.Bool("IsPagoEnEfectivo"))
                Agregar("Efectivo", "efectivo", "Pago en efectivo al retirar o recibir su pedido.",
                    new JsonArray(Cuenta("Pago en efectivo en la sucursal o al recibir su pedido.", PagoEfectivo, 0, 0, false)));

            var bancarias = p.Datos.Filas("EmpresaCuentasBancarias").Where(c => c.Entero("EmpresaId") == empresaId && c.Bool("IsActivo")).ToList();
            var transferencias = new JsonArray();
            var pagosMoviles = new JsonArray();
            foreach (var c in bancarias)
            {
                string banco = p.Datos.Buscar("EntidadesBancarias", "Id", c.Entero("EntidadBancariaId")).Texto("Nombre");
                string moneda = p.Datos.Buscar("TiposDeMonedas", "Id", c.Entero("TipoDeMonedaId")).Texto("Nombre");
                string titular = c.Texto("NombreOrRazonSocial") + " " + IdentificacionConTipo(p, c.Entero("TipoPersonaId"), c.Texto("Identificacion"));
                if (c.Bool("IsPagoMovil"))
                    pagosMoviles.Add(Cuenta(banco + "\nTeléfono: " + c.Texto("NumeroTelefonoPagoMovil") + "\n" + titular,
                        PagoMovil, c.Entero("EmpresaCuentaBancariaId"), 0, true));
                else
                    transferencias.Add(Cuenta(banco + "\nCuenta: " + c.Texto("NumeroDeCuenta") + "\n" + titular + "\nMoneda: " + moneda,
                        PagoTransferencia, c.Entero("EmpresaCuentaBancariaId"), 0, true));
            }
            Agregar("Transferencia bancaria", "transferencia", "Transfiera el monto de su pedido a una de estas cuentas.", transferencias);
            Agregar("Pago móvil", "pagomovil", "Pague desde su teléfono con pago móvil interbancario.", pagosMoviles);

            var payPal = new JsonArray();
            var zelle = new JsonArray();
            foreach (var c in p.Datos.Filas("EmpresaCuentasPayPal").Where(c => c.Entero("EmpresaId") == empresaId && c.Bool("IsActivo")))
            {
                string moneda = p.Datos.Buscar("TiposDeMonedas", "Id", c.Entero("TipoDeMonedaId")).Texto("Nombre");
                string datos = c.Texto("Email") + "\nMoneda: " + moneda;
                if (c.Bool("IsZelle")) zelle.Add(Cuenta(datos, PagoZelle, 0, c.Entero("Id"), true));
                else payPal.Add(Cuenta(datos, PagoPayPal, 0, c.Entero("Id"), true));
            }
            Agregar("PayPal", "paypal", "Envíe el pago a esta cuenta PayPal.", payPal);
            Agregar("Zelle", "zelle", "Envíe el pago por Zelle a este correo.", zelle);

            if (empresa.Bool("IsPagoPorPuntoDeVentaInalambrico"))
                Agregar("Punto de venta", "puntodeventa", "Pago con tarjeta de débito o crédito al recibir su pedido.",
                    new JsonArray(Cuenta("Punto de venta inalámbrico al momento de la entrega.", PagoPuntoDeVenta, 0, 0, false)));
            return medios;
        }
    }
}
