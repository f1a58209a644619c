// Sustituto del API web de la tienda (scripts PHP): registro de empresas — alta y modificación de la empresa, sus grupos, sucursales, cuentas, redes y enlaces, y el token de sincronización de una sucursal.
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J31–J32 (registrar una empresa, modificar su registro): endpoints.md §6. Todo se guarda en las tablas de la
    /// semilla (Empresas, EmpresaGrupos, Sucursales, EmpresaCuentasBancarias, EmpresaCuentasPayPal, EmpresaRedesSociales,
    /// EmpresaEnlacesDeInteres) con sus mismas formas, así lo leen el listado de tiendas, la portada y las vistas de productos.
    /// Regla de cada elemento: id 0 → se agrega (o, si ya hay uno igual en la empresa, se actualiza ese: la app reenvía
    /// con id 0 lo que registró con la empresa); id ≠ 0 → se actualiza el de la empresa.
    /// </summary>
    public static class Registro
    {
        /// <summary>
        /// §6.1: EmpresaId 0 → empresa nueva (en revisión) con todo lo anidado, y quien la registra recibe todos los permisos en
        /// ella; EmpresaId ≠ 0 → con el permiso 12 en esa empresa se actualizan sus datos y lo anidado. IdAfectado = EmpresaId.
        /// </summary>
        [Script("fenroza/guardarRegistroDeEmpresa")]
        static object GuardarRegistroDeEmpresa(Peticion p)
        {
            if (p.Cliente == null) return Respuesta.Error("Debe iniciar sesión para registrar su empresa.");
            var registro = p.Objeto("EmpresaRegistro");
            if (registro == null) return Respuesta.Error("No se recibieron los datos del registro.");
            if (registro.Texto("NombreComercial").Trim() == "") return Respuesta.Error("Indique el nombre comercial de su empresa o negocio.");
            if (p.Datos.Buscar("Paises", "Id", registro.Entero("PaisId")) == null) return Respuesta.Error("Seleccione el país de origen.");
            if (p.Datos.Buscar("TiposDeEmpresas", "Id", registro.Entero("TipoDeEmpresaId")) == null) return Respuesta.Error("Seleccione el área comercial de su empresa o negocio.");
            if (p.Datos.Buscar("TiposDeMonedas", "Id", registro.Entero("EstablecerPrecioTipoMonedaId")) == null
                || p.Datos.Buscar("TiposDeMonedas", "Id", registro.Entero("MostrarPrecioTipoMonedaId")) == null)
                return Respuesta.Error("Seleccione las monedas para establecer y mostrar sus precios.");

            int empresaId = registro.Entero("EmpresaId");
            JsonObject empresa;
            string mensaje;
            if (empresaId == 0)
            {
                empresaId = p.Datos.NuevoId("Empresas", "EmpresaId");
                empresa = p.Datos.Agregar("Empresas", new JsonObject
                {
                    ["EmpresaId"] = empresaId,
                    ["SourceLogo"] = "",
                    ["SourceBanner"] = "",
                    ["SourceFotoMenu"] = "",
                    ["IsRegistroVerificado"] = false,
                    ["IsRegistroAprobado"] = false,
                    ["IsBloqueada"] = false,
                    ["IsServicioDesactivado"] = false,
                    ["IsDesactivadaPorPagoServicio"] = false,
                    ["IsEliminada"] = false,
                    ["NumeroWhatsApp"] = "",
                    ["UrlWebSelectorColorHex"] = "https://htmlcolorcodes.com/es/",
                    ["ClienteIdRegistro"] = p.ClienteId,
                    ["FechaDeRegistro"] = Almacen.Ahora()
                });
                p.Datos.AsignarPermisos(p.ClienteId, empresaId, p.Datos.Filas("Permisos").Select(f => f.Entero("Id")));
                mensaje = "Su empresa o negocio ha sido registrado. Quedará en revisión hasta que sea aprobado; ya puede administrarlo desde Gestiones administrativas.";
            }
            else
            {
                empresa = p.Datos.Empresa(empresaId);
                if (empresa == null || empresa.Bool("IsEliminada")) return Respuesta.Error("No existe la empresa " + empresaId + ".");
                var error = p.SinPermiso(empresaId, Permiso.EdicionDeRegistroDeEmpresa);
                if (error != null) return error;
                mensaje = "Los cambios del registro de su empresa han sido guardados.";
            }

            empresa["Nombre"] = registro.Texto("NombreComercial").Trim();
            empresa["RazonSocial"] = registro.Texto("RazonSocial");
            foreach (var campo in new[] { "PaisId", "TipoDeEmpresaId", "EstablecerPrecioTipoMonedaId", "MostrarPrecioTipoMonedaId" })
                empresa[campo] = registro.Entero(campo);
            empresa["MontoAlCambio"] = registro.Decimal("MontoAlCambio");
            empresa["MontoMinimoFacturadoCarritoDeCompra"] = registro.Decimal("MontoMinimoFacturadoCarritoDeCompra");
            empresa["ColorMenu"] = registro.Texto("ColorDeFondoDelLogo");
            empresa["ColorFondoBarraDeTitulo"] = registro.Texto("ColorDeFodoEnTitulos");
            empresa["ColorTextoBarraDeTitulo"] = registro.Texto("ColorDeTextoEnTitulos");
            empresa["ColorTextoSinSeleccionarBarraDeTitulo"] = registro.Texto("ColorDeIconosSinSeleccionar");
            foreach (var campo in new[] { "IsActiva", "IsPrivada", "IsStockPublico", "IsPrecioPublico", "IsPagoEnEfectivo", "IsPagoPorPuntoDeVentaInalambrico" })
                empresa[campo] = registro.Bool(campo);
            Foto(p, empresa, "SourceBanner", registro.Texto("FotoBannerBinario"), empresaId);
            Foto(p, empresa, "SourceFotoMenu", registro.Texto("FotoDelMenuBinario"), empresaId);
            Foto(p, empresa, "SourceLogo", registro.Texto("LogoBinario"), empresaId);

            foreach (var grupo in registro.Lista("Grupos").OfType<JsonObject>())
            {
                var filaGrupo = GuardarGrupo(p, empresaId, grupo);
                if (filaGrupo == null) continue;
                foreach (var sucursal in grupo.Lista("Sucursales").OfType<JsonObject>())
                    GuardarSucursal(p, empresaId, filaGrupo.Entero("Id"), sucursal);
            }
            foreach (var cuenta in registro.Lista("CuentasBancarias").OfType<JsonObject>()) GuardarCuentaBancaria(p, empresaId, cuenta);
            foreach (var cuenta in registro.Lista("CuentasPayPal").OfType<JsonObject>()) GuardarCuentaPayPal(p, empresaId, cuenta);
            foreach (var red in registro.Lista("RedesSociales").OfType<JsonObject>()) GuardarRedSocial(p, empresaId, red);
            foreach (var enlace in registro.Lista("EnlacesDeInteres").OfType<JsonObject>()) GuardarEnlaceDeInteres(p, empresaId, enlace);

            return Respuesta.Exito(mensaje, empresaId);
        }

        /// <summary>§6.2: el registro de la empresa para editarlo (permiso 12), con ids, nombres y fotos del servidor.</summary>
        [Script("fenroza/datosDeRegistroDeLaEmpresa")]
        static object DatosDeRegistroDeLaEmpresa(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var empresa = p.Datos.Empresa(empresaId);
            if (empresa == null || empresa.Bool("IsEliminada")) return Respuesta.Error("No existe la empresa " + empresaId + ".");
            var error = p.SinPermiso(empresaId, Permiso.EdicionDeRegistroDeEmpresa);
            if (error != null) return error;

            var grupos = new JsonArray();
            foreach (var g in p.Datos.Filas("EmpresaGrupos").Where(g => g.Entero("EmpresaId") == empresaId).OrderBy(g => g.Entero("Id")))
            {
                var sucursales = new JsonArray();
                foreach (var s in p.Datos.Filas("Sucursales").Where(s => s.Entero("EmpresaGrupoId") == g.Entero("Id")).OrderBy(s => s.Entero("SucursalId")))
                {
                    var sucursal = (JsonObject)s.DeepClone();
                    sucursal.Remove("TokenDeSincronizacion");
                    sucursal.Remove("EmpresaId");
                    sucursal.Remove("EmpresaGrupoId");
                    sucursal["SourceFotoSucursal"] = p.Url(s.Texto("SourceFotoSucursal"));
                    sucursal["FotoSucursalBinario"] = null;
                    sucursales.Add(sucursal);
                }
                grupos.Add(new JsonObject
                {
                    ["Id"] = g.Entero("Id"),
                    ["EmpresaId"] = empresaId,
                    ["Nombre"] = g.Texto("Nombre"),
                    ["Latitud"] = g.Texto("Latitud"),
                    ["Longitud"] = g.Texto("Longitud"),
                    ["Sucursales"] = sucursales
                });
            }

            var bancarias = new JsonArray();
            foreach (var c in p.Datos.Filas("EmpresaCuentasBancarias").Where(c => c.Entero("EmpresaId") == empresaId).OrderBy(c => c.Entero("EmpresaCuentaBancariaId")))
            {
                var tipoPersona = p.Datos.Buscar("TiposDePersonas", "Id", c.Entero("TipoPersonaId"));
                var cuenta = (JsonObject)c.DeepClone();
                cuenta.Remove("EmpresaId");
                cuenta["TipoPersonaNombre"] = tipoPersona.Texto("Nombre");
                cuenta["TipoPersonaPrefijo"] = tipoPersona.Texto("Prefijo");
                cuenta["EntidadBancariaNombre"] = p.Datos.Buscar("EntidadesBancarias", "Id", c.Entero("EntidadBancariaId")).Texto("Nombre");
                cuenta["TipoDeMonedaNombre"] = p.Datos.Buscar("TiposDeMonedas", "Id", c.Entero("TipoDeMonedaId")).Texto("Nombre");
                bancarias.Add(cuenta);
            }

            var payPal = new JsonArray();
            foreach (var c in p.Datos.Filas("EmpresaCuentasPayPal").Where(c => c.Entero("EmpresaId") == empresaId).OrderBy(c => c.Entero("Id")))
            {
                var cuenta = (JsonObject)c.DeepClone();
                cuenta["TipoDeMonedaNombre"] = p.Datos.Buscar("TiposDeMonedas", "Id", c.Entero("TipoDeMonedaId")).Texto("Nombre");
                payPal.Add(cuenta);
            }

            var enlaces = new JsonArray();
            foreach (var e in p.Datos.Filas("EmpresaEnlacesDeInteres").Where(e => e.Entero("EmpresaId") == empresaId).OrderBy(e => e.Entero("EnlaceDeInteresId")))
            {
                var enlace = (JsonObject)e.DeepClone();
                enlace.Remove("EmpresaId");
                enlaces.Add(enlace);
            }

            return new JsonObject
            {
                ["EmpresaId"] = empresaId,
                ["PaisId"] = empresa.Entero("PaisId"),
                ["TipoDeEmpresaId"] = empresa.Entero("TipoDeEmpresaId"),
                ["EstablecerPrecioTipoMonedaId"] = empresa.Entero("EstablecerPrecioTipoMonedaId"),
                ["MostrarPrecioTipoMonedaId"] = empresa.Entero("MostrarPrecioTipoMonedaId"),
                ["MontoAlCambio"] = empresa.Decimal("MontoAlCambio"),
                ["NombreComercial"] = empresa.Texto("Nombre"),
                ["RazonSocial"] = empresa.Texto("RazonSocial"),
                ["SourceFotoBanner"] = p.Url(empresa.Texto("SourceBanner")),
                ["SourceFotoDelMenu"] = p.Url(empresa.Texto("SourceFotoMenu")),
                ["SourceLogo"] = p.Url(empresa.Texto("SourceLogo")),
                ["ColorDeFondoDelLogo"] = empresa.Texto("ColorMenu"),
                ["ColorDeFodoEnTitulos"] = empresa.Texto("ColorFondoBarraDeTitulo"),
                ["ColorDeTextoEnTitulos"] = empresa.Texto("ColorTextoBarraDeTitulo"),
                ["ColorDeIconosSinSeleccionar"] = empresa.Texto("ColorTextoSinSeleccionarBarraDeTitulo"),
                ["IsActiva"] = empresa.Bool("IsActiva"),
                ["IsPrivada"] = empresa.Bool("IsPrivada"),
                ["IsStockPublico"] = empresa.Bool("IsStockPublico"),
                ["IsPrecioPublico"] = empresa.Bool("IsPrecioPublico"),
                ["MontoMinimoFacturadoCarritoDeCompra"] = empresa.Decimal("MontoMinimoFacturadoCarritoDeCompra"),
                ["IsPagoEnEfectivo"] = empresa.Bool("IsPagoEnEfectivo"),
                ["IsPagoPorPuntoDeVentaInalambrico"] = empresa.Bool("IsPagoPorPuntoDeVentaInalambrico"),
                ["FotoBannerBinario"] = null,
                ["FotoDelMenuBinario"] = null,
                ["LogoBinario"] = null,
                ["Grupos"] = grupos,
                ["CuentasBancarias"] = bancarias,
                ["CuentasPayPal"] = payPal,
                ["RedesSociales"] = Vistas.RedesSociales(p, empresaId, soloActivas: false),
                ["EnlacesDeInteres"] = enlaces
            };
        }

        /// <summary>§6.3: un grupo de la empresa (sus sucursales se guardan cada una con §6.4). IdAfectado = Id del grupo.</summary>
        [Script("fenroza/guardarRegistroDeGrupo")]
        static object GuardarRegistroDeGrupo(Peticion p) =>
            GuardarElemento(p, "Grupo", "Id", (empresaId, grupo) => GuardarGrupo(p, empresaId, grupo), "El grupo ha sido guardado.");

        /// <summary>§6.4: una sucursal del grupo EmpresaGrupoId de la empresa, con su horario y su foto. IdAfectado = SucursalId.</summary>
        [Script("fenroza/guardarRegistroDeSucursal")]
        static object GuardarRegistroDeSucursal(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var grupo = p.Datos.Buscar("EmpresaGrupos", "Id", p.Entero("EmpresaGrupoId"));
            if (grupo == null || grupo.Entero("EmpresaId") != empresaId) return Respuesta.Error("El grupo de la sucursal no pertenece a la empresa.");
            return GuardarElemento(p, "Sucursal", "SucursalId", (id, sucursal) => GuardarSucursal(p, id, grupo.Entero("Id"), sucursal), "La sucursal ha sido guardada.");
        }

        /// <summary>§6.5: una cuenta bancaria (transferencia o pago móvil). IdAfectado = EmpresaCuentaBancariaId.</summary>
        [Script("fenroza/guardarRegistroDeCuentaBancaria")]
        static object GuardarRegistroDeCuentaBancaria(Peticion p) =>
            GuardarElemento(p, "CuentaBancaria", "EmpresaCuentaBancariaId", (empresaId, c) => GuardarCuentaBancaria(p, empresaId, c), "La cuenta bancaria ha sido guardada.");

        /// <summary>§6.6: una cuenta PayPal o Zelle. IdAfectado = Id.</summary>
        [Script("fenroza/guardarRegistroDeCuentaPayPal")]
        static object GuardarRegistroDeCuentaPayPal(Peticion p) =>
            GuardarElemento(p, "CuentaPayPal", "Id", (empresaId, c) => GuardarCuentaPayPal(p, empresaId, c), "La cuenta ha sido guardada.");

        /// <summary>§6.7: una red social de la empresa (del catálogo RedesSociales). IdAfectado = EmpresaRedSocialId.</summary>
        [Script("fenroza/guardarRegistroDeRedSocial")]
        static object GuardarRegistroDeRedSocial(Peticion p) =>
            GuardarElemento(p, "RedSocial", "EmpresaRedSocialId", (empresaId, r) => GuardarRedSocial(p, empresaId, r), "La red social ha sido guardada.");

        /// <summary>§6.8: un enlace de interés. IdAfectado = EnlaceDeInteresId.</summary>
        [Script("fenroza/guardarRegistroDeEnlaceDeInteres")]
        static object GuardarRegistroDeEnlaceDeInteres(Peticion p) =>
            GuardarElemento(p, "EnlaceDeInteres", "EnlaceDeInteresId", (empresaId, e) => GuardarEnlaceDeInteres(p, empresaId, e), "El enlace de interés ha sido guardado.");

        /// <summary>§6.9: un token nuevo para el agente de sincronización de la sucursal (el anterior deja de valer); va en el Mensaje.</summary>
        [Script("console/generarNuevoTokenDeSincronizacion")]
        static object GenerarNuevoTokenDeSincronizacion(Peticion p)
        {
            var sucursal = p.Datos.Buscar("Sucursales", "SucursalId", p.Entero("SucursalId"));
            if (sucursal == null) return Respuesta.Error("No existe la sucursal.");
            var error = p.SinPermiso(sucursal.Entero("EmpresaId"), Permiso.EdicionDeRegistroDeEmpresa);
            if (error != null) return error;
            string token = Guid.NewGuid().ToString("N");
            sucursal["TokenDeSincronizacion"] = token;
            return Respuesta.Exito("El nuevo token de sincronización de " + sucursal.Texto("NombreComercial") + " es: " + token, sucursal.Entero("SucursalId"));
        }

        // ---------------------------------------------------------------- guardar un elemento

        /// <summary>
        /// Lo común de §6.3–6.8: el elemento en el parámetro, el permiso 12 en EmpresaId, y guardar; si el id enviado no es
        /// de un elemento de esa empresa, guardar devuelve null.
        /// </summary>
        static object GuardarElemento(Peticion p, string parametro, string campoId, Func<int, JsonObject, JsonObject> guardar, string mensaje)
        {
            int empresaId = p.Entero("EmpresaId");
            var empresa = p.Datos.Empresa(empresaId);
            if (empresa == null || empresa.Bool("IsEliminada")) return Respuesta.Error("No existe la empresa " + empresaId + ".");
            var error = p.SinPermiso(empresaId, Permiso.EdicionDeRegistroDeEmpresa);
            if (error != null) return error;
            var elemento = p.Objeto(parametro);
            if (elemento == null) return Respuesta.Error("No se recibieron los datos para guardar.");
            var fila = guardar(empresaId, elemento);
            if (fila == null) return Respuesta.Error("No se encontró el registro a modificar en esta empresa.");
            return Respuesta.Exito(mensaje, fila.Entero(campoId));
        }

        /// <summary>
        /// La fila de la tabla que toca: la del id (si es de la empresa; null si no), o con id 0 la de la empresa que ya tenga el
        /// mismo valor en campoIgual (la app reenvía lo ya registrado con id 0), o una fila nueva con id y EmpresaId.
        /// </summary>
        static JsonObject Fila(Peticion p, string tabla, string campoId, int empresaId, JsonObject elemento, string campoIgual, Func<JsonObject, bool> deLaEmpresa = null)
        {
            deLaEmpresa ??= f => f.Entero("EmpresaId") == empresaId;
            int id = elemento.Entero(campoId);
            if (id != 0)
            {
                var fila = p.Datos.Buscar(tabla, campoId, id);
                return fila != null && deLaEmpresa(fila) ? fila : null;
            }
            string igual = elemento.Texto(campoIgual).Trim();
            var existente = p.Datos.Filas(tabla).FirstOrDefault(f => deLaEmpresa(f) && igual != ""
                && string.Equals(f.Texto(campoIgual).Trim(), igual, StringComparison.OrdinalIgnoreCase));
            return existente ?? p.Datos.Agregar(tabla, new JsonObject { [campoId] = p.Datos.NuevoId(tabla, campoId), ["EmpresaId"] = empresaId });
        }

        /// <summary>Guarda la foto en base64 en el campo de la fila; sin foto nueva el campo queda como estaba (nunca la ruta local de la app).</summary>
        static void Foto(Peticion p, JsonObject fila, string campo, string base64, int empresaId)
        {
            string url = p.GuardarFoto(base64, "empresas/" + empresaId);
            if (url != null) fila[campo] = url;
            else if (!fila.ContainsKey(campo)) fila[campo] = "";
        }

        static JsonObject GuardarGrupo(Peticion p, int empresaId, JsonObject grupo)
        {
            var fila = Fila(p, "EmpresaGrupos", "Id", empresaId, grupo, "Nombre");
            if (fila == null) return null;
            fila["Nombre"] = grupo.Texto("Nombre");
            fila["Latitud"] = grupo.Texto("Latitud");
            fila["Longitud"] = grupo.Texto("Longitud");
            return fila;
        }

        static JsonObject GuardarSucursal(Peticion p, int empresaId, int grupoId, JsonObject sucursal)
        {
            var fila = Fila(p, "Sucursales", "SucursalId", empresaId, sucursal, "NombreComercial");
            if (fila == null) return null;
            int sucursalId = fila.Entero("SucursalId");
            fila["EmpresaGrupoId"] = grupoId;
            foreach (var campo in new[] { "Identificacion", "NombreComercial", "NombreOrRazonSocial", "DireccionComercial", "DireccionFiscal", "Color",
                                          "Latidud", "Longitud", "Telefono", "Email", "HorarioDeTrabajo", "MotivoDelCierre" })
                fila[campo] = sucursal.Texto(campo);
            foreach (var campo in new[] { "TipoPersonaId", "PaisId", "PaisEstadoId", "PaisEstadoLocalidadId" })
                fila[campo] = sucursal.Entero(campo);
            foreach (var campo in new[] { "Is24Horas", "IsCerradaPorCualquierMotivo", "IsActiva" })
                fila[campo] = sucursal.Bool(campo);
            Foto(p, fila, "SourceFotoSucursal", sucursal.Texto("FotoSucursalBinario"), empresaId);
            var bloques = new JsonArray();
            foreach (var b in sucursal.Lista("BloquesHorarioDeTrabajo").OfType<JsonObject>())
                bloques.Add(new JsonObject
                {
                    ["SucursalId"] = sucursalId,
                    ["DiaNumero"] = b.Entero("DiaNumero"),
                    ["DiaNombre"] = b.Texto("DiaNombre"),
                    ["HoraInicio"] = b.Texto("HoraInicio"),
                    ["HoraInicioHora"] = b.Entero("HoraInicioHora"),
                    ["HoraInicioMinutos"] = b.Entero("HoraInicioMinutos"),
                    ["HoraFinal"] = b.Texto("HoraFinal"),
                    ["HoraFinalHora"] = b.Entero("HoraFinalHora"),
                    ["HoraFinalMinutos"] = b.Entero("HoraFinalMinutos")
                });
            fila["BloquesHorarioDeTrabajo"] = bloques;
            if (!fila.ContainsKey("TokenDeSincronizacion")) fila["TokenDeSincronizacion"] = "";
            return fila;
        }

        static JsonObject GuardarCuentaBancaria(Peticion p, int empresaId, JsonObject cuenta)
        {
            var fila = Fila(p, "EmpresaCuentasBancarias", "EmpresaCuentaBancariaId", empresaId, cuenta, "NumeroDeCuenta");
            if (fila == null) return null;
            foreach (var campo in new[] { "PaisId", "TipoPersonaId", "EntidadBancariaId", "TipoDeMonedaId" })
                fila[campo] = cuenta.Entero(campo);
            foreach (var campo in new[] { "Identificacion", "NombreOrRazonSocial", "NumeroDeCuenta", "NumeroTelefonoPagoMovil" })
                fila[campo] = cuenta.Texto(campo);
            fila["IsPagoMovil"] = cuenta.Bool("IsPagoMovil");
            fila["IsActivo"] = cuenta.Bool("IsActivo");
            return fila;
        }

        static JsonObject GuardarCuentaPayPal(Peticion p, int empresaId, JsonObject cuenta)
        {
            var fila = Fila(p, "EmpresaCuentasPayPal", "Id", empresaId, cuenta, "Email");
            if (fila == null) return null;
            fila["Email"] = cuenta.Texto("Email");
            fila["TipoDeMonedaId"] = cuenta.Entero("TipoDeMonedaId");
            fila["IsActivo"] = cuenta.Bool("IsActivo");
            fila["IsPayPal"] = cuenta.Bool("IsPayPal");
            fila["IsZelle"] = cuenta.Bool("IsZelle");
            return fila;
        }

        static JsonObject GuardarRedSocial(Peticion p, int empresaId, JsonObject red)
        {
            if (p.Datos.Buscar("RedesSociales", "RedSocialId", red.Entero("RedSocialId")) == null) return null;
            var fila = Fila(p, "EmpresaRedesSociales", "EmpresaRedSocialId", empresaId, red, "RedSocialId");
            if (fila == null) return null;
            fila["RedSocialId"] = red.Entero("RedSocialId");
            fila["Url"] = red.Texto("Url");
            if (!fila.ContainsKey("ContViews")) fila["ContViews"] = 0;
            fila["IsActiva"] = red.Bool("IsActiva");
            return fila;
        }

        static JsonObject GuardarEnlaceDeInteres(Peticion p, int empresaId, JsonObject enlace)
        {
            var fila = Fila(p, "EmpresaEnlacesDeInteres", "EnlaceDeInteresId", empresaId, enlace, "Url");
            if (fila == null) return null;
            fila["Nombre"] = enlace.Texto("Nombre");
            fila["Descripcion"] = enlace.Texto("Descripcion");
            fila["Url"] = enlace.Texto("Url");
            if (!fila.ContainsKey("ContViews")) fila["ContViews"] = 0;
            fila["IsActivo"] = enlace.Bool("IsActivo");
            return fila;
        }
    }
}
