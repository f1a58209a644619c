// Sustituto del API web de la tienda (scripts PHP): las listas de consulta coleccion/* (catálogos, datos de una empresa para selectores y formularios).
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// endpoints.md §8, §3.13, §3.14: listas desnudas con los campos de los modelos de src/Lib/Model (salvo coleccion/hashtag,
    /// que va en el sobre ResultadoColeccionHashtag). coleccion/tiposDeEmpresas y coleccion/empresas están en Inicio.cs.
    /// </summary>
    public static class Colecciones
    {
        /// <summary>Copia de cada fila con solo los campos pedidos (los ausentes se omiten), ordenadas por el primero.</summary>
        static JsonArray Lista(IEnumerable<JsonObject> filas, params string[] campos)
        {
            var lista = new JsonArray();
            foreach (var f in filas.OrderBy(f => f.Entero(campos[0])))
            {
                var o = new JsonObject();
                foreach (string c in campos) if (f[c] != null) o[c] = f[c].DeepClone();
                lista.Add(o);
            }
            return lista;
        }

        // ---------------------------------------------------------------- catálogos

        [Script("coleccion/paises")]
        static object Paises(Peticion p) => Lista(p.Datos.Filas("Paises"), "Id", "Nombre");

        [Script("coleccion/tiposDePersonas")]
        static object TiposDePersonas(Peticion p) =>
            Lista(p.Datos.Filas("TiposDePersonas").Where(t => t.Entero("PaisId") == p.Entero("PaisId")), "Id", "Prefijo", "Nombre");

        [Script("coleccion/tiposDeGeneros")]
        static object TiposDeGeneros(Peticion p) => Lista(p.Datos.Filas("TiposDeGeneros"), "Id", "Nombre");

        [Script("coleccion/tiposDeMonedas")]
        static object TiposDeMonedas(Peticion p) => Lista(p.Datos.Filas("TiposDeMonedas"), "Id", "Nombre", "Simbolo");

        [Script("coleccion/estadosDelPais")]
        static object EstadosDelPais(Peticion p) =>
            Lista(p.Datos.Filas("EstadosDelPais").Where(e => e.Entero("PaisId") == p.Entero("PaisId")), "Id", "PaisId", "Nombre");

        [Script("coleccion/localidadesDelEstadoDelPais")]
        static object LocalidadesDelEstadoDelPais(Peticion p) =>
            Lista(p.Datos.Filas("LocalidadesDelEstadoDelPais").Where(l => l.Entero("PaisEstadoId") == p.Entero("PaisEstadoId")), "Id", "PaisEstadoId", "Nombre");

        [Script("coleccion/entidadesBancariasPorFiltro")]
        static object EntidadesBancariasPorFiltro(Peticion p) =>
            Lista(p.Datos.Filas("EntidadesBancarias").Where(b => b.Entero("PaisId") == p.Entero("PaisId")), "Id", "PaisId", "Nombre");

        /// <summary>Catálogo de redes sociales; Url es la dirección base de la red (el formulario la muestra como "Url/nombredesuredsocial").</summary>
        [Script("coleccion/redesSociales")]
        static object RedesSociales(Peticion p)
        {
            var lista = new JsonArray();
            foreach (var r in p.Datos.Filas("RedesSociales").OrderBy(r => r.Entero("RedSocialId")))
                lista.Add(new JsonObject
                {
                    ["RedSocialId"] = r.Entero("RedSocialId"),
                    ["SourceIcono"] = p.Url(r.Texto("SourceIcono")),
                    ["Color"] = r.Texto("Color"),
                    ["Nombre"] = r.Texto("Nombre"),
                    ["Url"] = r.Texto("Url")
                });
            return lista;
        }

        [Script("coleccion/permisos")]
        static object Permisos(Peticion p) => Lista(p.Datos.Filas("Permisos"), "Id", "Nombre");

        /// <summary>ProductoOrServicioFormViewModel manda el EmpresaId como PaisId: se filtra por lo recibido.</summary>
        [Script("coleccion/tiposDeIva")]
        static object TiposDeIva(Peticion p) =>
            Lista(p.Datos.Filas("TiposDeIva").Where(t => t.Entero("PaisId") == p.Entero("PaisId")), "Id", "PaisId", "Nombre", "Porcentaje");

        [Script("coleccion/tiposDeReclamosOrSugerencias")]
        static object TiposDeReclamosOrSugerencias(Peticion p) =>
            Lista(p.Datos.Filas("TiposDeReclamosOrSugerencias").OrderBy(t => t.Entero("Orden")), "Orden", "Id", "Nombre");

        /// <summary>Aplicaciones (claves de API) a las que puede apuntar una foto de portada (FotoDePortada.ApiKeyId).</summary>
        [Script("coleccion/aplicaciones")]
        static object Aplicaciones(Peticion p) => Lista(p.Datos.Filas("Aplicaciones"), "Id", "Nombre");

        // ---------------------------------------------------------------- datos de una empresa

        /// <summary>Todas las líneas de la empresa, también las inactivas (las usan los formularios de administración).</summary>
        [Script("coleccion/lineas")]
        static object Lineas(Peticion p) =>
            Lista(p.Datos.Filas("Lineas").Where(l => l.Entero("EmpresaId") == p.Entero("EmpresaId")), "Id", "EmpresaId", "Codigo", "IsActiva", "Nombre");

        /// <summary>Sub-líneas de la línea pedida, si la línea es de la empresa pedida.</summary>
        [Script("coleccion/subLineas")]
        static object SubLineas(Peticion p)
        {
            var linea = p.Datos.Buscar("Lineas", "Id", p.Entero("LineaId"));
            var filas = linea == null || linea.Entero("EmpresaId") != p.Entero("EmpresaId")
                ? new List<JsonObject>()
                : p.Datos.Filas("SubLineas").Where(s => s.Entero("LineaId") == linea.Entero("Id"));
            return Lista(filas, "Id", "LineaId", "Nombre", "Codigo", "IsActiva");
        }

        /// <summary>El modelo Sucursal de una fila (sin el token de sincronización), con la foto como URL absoluta.</summary>
        static JsonObject Sucursal(Peticion p, JsonObject fila)
        {
            var s = (JsonObject)fila.DeepClone();
            s.Remove("TokenDeSincronizacion");
            s["SourceFotoSucursal"] = p.Url(fila.Texto("SourceFotoSucursal"));
            s["BloquesHorarioDeTrabajo"] = fila.Lista("BloquesHorarioDeTrabajo").DeepClone();
            return s;
        }

        /// <summary>Sucursales de la empresa, para el inventario (la app no manda aquí su ClienteTokenSecurity: no se puede pedir permiso).</summary>
        [Script("coleccion/sucursales")]
        static object Sucursales(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var lista = new JsonArray();
            foreach (var s in p.Datos.Filas("Sucursales").Where(s => s.Entero("EmpresaId") == empresaId).OrderBy(s => s.Entero("SucursalId")))
                lista.Add(Sucursal(p, s));
            return lista;
        }

        /// <summary>Grupos de sucursales de una empresa visible, cada uno con sus sucursales activas.</summary>
        [Script("coleccion/empresaGrupos")]
        static object EmpresaGrupos(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var lista = new JsonArray();
            if (!Vistas.EmpresaVisible(p, p.Datos.Empresa(empresaId))) return lista;
            foreach (var g in p.Datos.Filas("EmpresaGrupos").Where(g => g.Entero("EmpresaId") == empresaId).OrderBy(g => g.Entero("Id")))
            {
                var sucursales = new JsonArray();
                foreach (var s in p.Datos.Filas("Sucursales").Where(s => s.Entero("EmpresaGrupoId") == g.Entero("Id") && s.Bool("IsActiva")))
                    sucursales.Add(Sucursal(p, s));
                lista.Add(new JsonObject
                {
                    ["Id"] = g.Entero("Id"),
                    ["EmpresaId"] = empresaId,
                    ["Nombre"] = g.Texto("Nombre"),
                    ["Latitud"] = g.Texto("Latitud"),
                    ["Longitud"] = g.Texto("Longitud"),
                    ["Sucursales"] = sucursales
                });
            }
            return lista;
        }

        /// <summary>
        /// Hashtags de portada de la empresa por Orden, en el sobre ResultadoColeccionHashtag. Sin IsMostrarTodos solo los
        /// activos; IsMostrarTodos (también los inactivos) pide el permiso de gestión de hashtags en la empresa.
        /// </summary>
        [Script("coleccion/hashtag")]
        static object Hashtag(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            bool todos = p.Bool("IsMostrarTodos");
            var respuesta = todos ? p.SinPermiso(empresaId, Permiso.Hashtag) ?? Respuesta.Exito() : Respuesta.Exito();
            respuesta["Hashtags"] = respuesta.Bool("IsOperacionExitosa") && Vistas.EmpresaVisible(p, p.Datos.Empresa(empresaId))
                ? Vistas.HashtagsDePortada(p, empresaId, todos)
                : new JsonArray();
            return respuesta;
        }

        /// <summary>§3.13: redes sociales activas de la empresa (no dependen del grupo).</summary>
        [Script("coleccion/empresaRedesSociales")]
        static object EmpresaRedesSociales(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            return Vistas.EmpresaVisible(p, p.Datos.Empresa(empresaId)) ? Vistas.RedesSociales(p, empresaId) : new JsonArray();
        }

        /// <summary>§3.14: enlaces de interés activos de la empresa (no dependen del grupo).</summary>
        [Script("coleccion/empresaEnlacesDeInteres")]
        static object EmpresaEnlacesDeInteres(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            if (!Vistas.EmpresaVisible(p, p.Datos.Empresa(empresaId))) return new JsonArray();
            return Lista(p.Datos.Filas("EmpresaEnlacesDeInteres").Where(e => e.Entero("EmpresaId") == empresaId && e.Bool("IsActivo")),
                "EnlaceDeInteresId", "Nombre", "Descripcion", "Url", "ContViews", "IsActivo");
        }
    }
}
