// Sustituto del API web de la tienda (scripts PHP): lo que abre el menú del usuario — productos favoritos, mensajes a la tienda y la calificación de sus respuestas.
using System.Globalization;
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J26–J28: endpoints.md §3.7–§3.9 (favoritos, tabla Favoritos: {ClienteId, EmpresaId, Codigo}) y §1.11
    /// (mensajes, tabla ReclamosOrSugerencias con la forma de la semilla; la consola de reclamos los lista y los responde).
    /// </summary>
    public static class MenuDelUsuario
    {
        const string SinSesion = "Debe iniciar sesión para continuar.";

        // ---------------------------------------------------------------- favoritos

        /// <summary>§3.7: agrega (cliente, empresa, código) a sus favoritos; si ya estaba no hace nada.</summary>
        [Script("fenroza/agregarProductoFavorito")]
        static object AgregarProductoFavorito(Peticion p)
        {
            if (p.Cliente == null) return Respuesta.Error(SinSesion);
            int empresaId = p.Entero("EmpresaId");
            string codigo = p.Texto("Codigo");
            if (!p.Datos.Filas("Fichas").Any(f => f.Entero("EmpresaId") == empresaId && f.Texto("Codigo") == codigo))
                return Respuesta.Error("El producto no existe en esta tienda.");
            if (Favoritos(p, empresaId).All(f => f.Texto("Codigo") != codigo))
                p.Datos.Agregar("Favoritos", new JsonObject { ["ClienteId"] = p.ClienteId, ["EmpresaId"] = empresaId, ["Codigo"] = codigo });
            return Respuesta.Exito("Producto agregado a sus favoritos.");
        }

        /// <summary>§3.8: quita el producto de los favoritos del cliente (si no estaba, no hace nada).</summary>
        [Script("fenroza/quitarProductoDeFavoritos")]
        static object QuitarProductoDeFavoritos(Peticion p)
        {
            if (p.Cliente == null) return Respuesta.Error(SinSesion);
            foreach (var f in Favoritos(p, p.Entero("EmpresaId")).Where(f => f.Texto("Codigo") == p.Texto("Codigo")))
                p.Datos.Quitar("Favoritos", f);
            return Respuesta.Exito("Producto quitado de sus favoritos.");
        }

        /// <summary>§3.9: los productos favoritos del cliente en la tienda, con la forma de RespuestaBuscadorDeProductos.</summary>
        [Script("fenroza/productosFavoritos")]
        static object ProductosFavoritos(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var codigos = p.Cliente == null ? new List<string>() : Favoritos(p, empresaId).Select(f => f.Texto("Codigo")).ToList();
            var productos = Vistas.ProductosVisibles(p, empresaId, 0)
                .Where(f => codigos.Contains(f.Texto("Codigo")))
                .OrderBy(f => codigos.IndexOf(f.Texto("Codigo")))
                .Select(f => (JsonNode)Vistas.ProductoBuscado(p, f));
            var respuesta = Respuesta.Exito();
            respuesta["DirectorioFotosProductos"] = "";
            respuesta["DirectorioFotosSucursales"] = "";
            respuesta["Productos"] = new JsonArray(productos.ToArray());
            return respuesta;
        }

        static IEnumerable<JsonObject> Favoritos(Peticion p, int empresaId) =>
            p.Datos.Filas("Favoritos").Where(f => f.Entero("ClienteId") == p.ClienteId && f.Entero("EmpresaId") == empresaId);

        // ---------------------------------------------------------------- mensajes a la tienda

        /// <summary>
        /// §1.11: guarda el mensaje del cliente a la tienda, sin responder, con la app y el dispositivo de
        /// InformacionClienteApi. Un mensaje por día a cada tienda (lo dice la página).
        /// </summary>
        [Script("fenroza/enviarReclamoOrSugerencia")]
        static object EnviarReclamoOrSugerencia(Peticion p)
        {
            if (p.Cliente == null) return Respuesta.Error(SinSesion);
            int empresaId = p.Entero("EmpresaId");
            if (!Vistas.EmpresaVisible(p, p.Datos.Empresa(empresaId))) return Respuesta.Error("La tienda no existe.");
            if (p.Datos.Buscar("TiposDeReclamosOrSugerencias", "Id", p.Entero("TipoId")) == null)
                return Respuesta.Error("Debes seleccionar un tipo de mensaje");
            string asunto = p.Texto("Asunto").Trim(), descripcion = p.Texto("Descripcion").Trim();
            if (asunto == "") return Respuesta.Error("Debe indicar un asunto para el mensaje que deseas enviar");
            if (descripcion == "") return Respuesta.Error("Es neceario que ingreses la descripción del mensaje que nos deseas enviar");

            string hoy = Almacen.Ahora().Substring(0, 10);
            if (p.Datos.Filas("ReclamosOrSugerencias").Any(r => r.Entero("ClienteId") == p.ClienteId && r.Entero("EmpresaId") == empresaId
                    && r.Texto("MensajeFechaAndHora").StartsWith(hoy)))
                return Respuesta.Error("Solo se permite enviar un solo mensaje por día. Intente nuevamente mañana.");

            var app = p.InformacionClienteApi.Objeto("App") ?? new JsonObject();
            var dispositivo = p.InformacionClienteApi.Objeto("Dispositivo") ?? new JsonObject();
            int id = p.Datos.NuevoId("ReclamosOrSugerencias", "ReclamoOrSugerenciaId");
            p.Datos.Agregar("ReclamosOrSugerencias", new JsonObject
            {
                ["ReclamoOrSugerenciaId"] = id,
                ["EmpresaId"] = empresaId,
                ["ClienteId"] = p.ClienteId,
                ["TipoId"] = p.Entero("TipoId"),
                ["Asunto"] = asunto,
                ["Descripcion"] = descripcion,
                ["MensajeFechaAndHora"] = Almacen.Ahora(),
                ["IsRespondido"] = false,
                ["Respuesta"] = "",
                ["RespondidoPor"] = "",
                ["RespondidoFecha"] = "",
                ["TipoDeCalificacionId"] = 0,
                ["AppName"] = app.Texto("Name"),
                ["AppVersion"] = app.Texto("VersionString"),
                ["DispositivoManufacturer"] = dispositivo.Texto("Manufacturer"),
                ["DispositivoModel"] = dispositivo.Texto("Model"),
                ["SistemaOperativoNombre"] = dispositivo.Texto("NombreOperatingSystem"),
                ["SistemaOperativoVersion"] = dispositivo.Texto("VersionOperatingSystem")
            });
            return Respuesta.Exito("Su mensaje ha sido enviado. Le responderemos a la brevedad posible.", id);
        }

        /// <summary>
        /// §1.11: los mensajes del cliente ya respondidos que aún no calificó (de todas las tiendas), como
        /// RespuestaRecibidaDelMensajeEnviado, con los tipos de calificación de menor a mayor puntaje.
        /// </summary>
        [Script("fenroza/repuestasRecibidasSinCalificar")]
        static object RepuestasRecibidasSinCalificar(Peticion p)
        {
            var lista = new JsonArray();
            if (p.Cliente == null) return lista;
            var respuestas = p.Datos.Filas("ReclamosOrSugerencias")
                .Where(r => r.Entero("ClienteId") == p.ClienteId && r.Bool("IsRespondido") && r.Entero("TipoDeCalificacionId") == 0)
                .OrderBy(r => r.Texto("RespondidoFecha")).ToList();
            int numero = 0;
            foreach (var r in respuestas)
            {
                var calificaciones = new JsonArray();
                foreach (var t in p.Datos.Filas("TiposDeCalificaciones").OrderBy(t => t.Entero("Puntaje")))
                    calificaciones.Add(new JsonObject { ["Id"] = t.Entero("Id"), ["Nombre"] = t.Texto("Nombre"), ["Puntaje"] = t.Entero("Puntaje"), ["Color"] = t.Texto("Color") });
                lista.Add(new JsonObject
                {
                    ["ReclamoOrSugerenciaId"] = r.Entero("ReclamoOrSugerenciaId"),
                    ["EmpresaSourceLogo"] = p.Url(p.Datos.Empresa(r.Entero("EmpresaId")).Texto("SourceLogo")),
                    ["Asunto"] = r.Texto("Asunto"),
                    ["Descripcion"] = r.Texto("Descripcion"),
                    ["RespuestaRecibida"] = r.Texto("Respuesta"),
                    ["RespuestaNumeroDe"] = (++numero).ToString(CultureInfo.InvariantCulture) + " de " + respuestas.Count.ToString(CultureInfo.InvariantCulture),
                    ["FechaDeRespuesta"] = r.Texto("RespondidoFecha"),
                    ["FechaDelMensaje"] = r.Texto("MensajeFechaAndHora"),
                    ["Calificaciones"] = calificaciones
                });
            }
            return lista;
        }

        /// <summary>§1.11: guarda la calificación del cliente a la respuesta de su mensaje; luego ya no sale entre las sin calificar.</summary>
        [Script("fenroza/enviarCalificacionDeRespuestaRecibida")]
        static object EnviarCalificacionDeRespuestaRecibida(Peticion p)
        {
            if (p.Cliente == null) return Respuesta.Error(SinSesion);
            var mensaje = p.Datos.Buscar("ReclamosOrSugerencias", "ReclamoOrSugerenciaId", p.Entero("ReclamoOrSugerenciaId"));
            if (mensaje == null || mensaje.Entero("ClienteId") != p.ClienteId) return Respuesta.Error("El mensaje no existe.");
            if (!mensaje.Bool("IsRespondido")) return Respuesta.Error("El mensaje aún no ha sido respondido.");
            if (mensaje.Entero("TipoDeCalificacionId") != 0) return Respuesta.Error("Esta respuesta ya fue calificada.");
            if (p.Datos.Buscar("TiposDeCalificaciones", "Id", p.Entero("TipoDeCalificacionId")) == null)
                return Respuesta.Error("Debe seleccionar una calificación.");
            mensaje["TipoDeCalificacionId"] = p.Entero("TipoDeCalificacionId");
            return Respuesta.Exito("Su calificación ha sido enviada.", mensaje.Entero("ReclamoOrSugerenciaId"));
        }
    }
}
