// Sustituto del API web de la tienda (scripts PHP): la consola, 2.ª parte — hashtags y fotos de portada, permisos por usuario, reclamos y sugerencias, búsquedas sin resultados.
using System.Globalization;
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J40–J44: endpoints.md §7.13–§7.22. Cada script pide el permiso de su opción de la consola en la
    /// empresa enviada (§11). Tablas: Hashtags, FotosDePortada, UsuariosPermisos, ReclamosOrSugerencias y
    /// BusquedasSinResultados ({EmpresaId, Texto, Fecha, Cantidad}, que escribe la búsqueda de la portada).
    /// </summary>
    public static class ConsolaPortada
    {
        // ---------------------------------------------------------------- hashtags de portada (permiso 2)

        /// <summary>
        /// §7.13: guarda un hashtag (Id 0 = nuevo, al final del orden) o lo elimina (IsEliminado). La imagen llega en
        /// ImageBinario (base64) y se devuelve como URL en ImageSource. IdAfectado = Id del hashtag.
        /// </summary>
        [Script("console/guardarHashtagDePortada")]
        static object GuardarHashtagDePortada(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.Hashtag);
            if (error != null) return error;
            var hashtag = p.Objeto("Hashtag");
            if (hashtag == null) return Respuesta.Error("No se recibió el hashtag.");

            int id = hashtag.Entero("Id");
            JsonObject fila = null;
            if (id != 0)
            {
                fila = p.Datos.Buscar("Hashtags", "Id", id);
                if (fila == null || fila.Entero("EmpresaId") != empresaId) return Respuesta.Error("El hashtag no existe.");
                if (hashtag.Bool("IsEliminado"))
                {
                    p.Datos.Quitar("Hashtags", fila);
                    return Respuesta.Exito("Hashtag eliminado", id);
                }
            }

            string nombre = hashtag.Texto("Nombre").Trim();
            if (nombre == "") return Respuesta.Error("Debe indicar el nombre del hashtag.");

            if (fila == null)
            {
                int orden = p.Datos.Filas("Hashtags").Where(h => h.Entero("EmpresaId") == empresaId).Select(h => h.Entero("Orden")).DefaultIfEmpty(0).Max() + 1;
                fila = p.Datos.Agregar("Hashtags", new JsonObject
                {
                    ["Id"] = p.Datos.NuevoId("Hashtags", "Id"),
                    ["EmpresaId"] = empresaId,
                    ["ImageSource"] = "",
                    ["IsEliminado"] = false,
                    ["ContViews"] = 0,
                    ["Orden"] = orden
                });
            }
            fila["Nombre"] = nombre;
            fila["IsActivo"] = hashtag.Bool("IsActivo");
            fila["LineaId"] = hashtag.Entero("LineaId");
            fila["SubLineaId"] = hashtag.Entero("LineaId") == 0 ? 0 : hashtag.Entero("SubLineaId");
            string url = p.GuardarFoto(hashtag.Texto("ImageBinario"), "hashtags");
            if (url != null) fila["ImageSource"] = url;
            return Respuesta.Exito("Hashtag guardado", fila.Entero("Id"));
        }

        /// <summary>§7.14: el nuevo Orden de cada hashtag de la empresa ([{Id, Orden}]).</summary>
        [Script("console/cambiarOrdenDeHashtagsDePortada")]
        static object CambiarOrdenDeHashtagsDePortada(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.Hashtag);
            if (error != null) return error;
            foreach (var nuevo in p.Lista("Hashtags"))
            {
                var fila = p.Datos.Buscar("Hashtags", "Id", nuevo.Entero("Id"));
                if (fila != null && fila.Entero("EmpresaId") == empresaId)
                    fila["Orden"] = nuevo.Entero("Orden");
            }
            return Respuesta.Exito("Se cambió el orden de los hashtags de portada");
        }

        // ---------------------------------------------------------------- fotos de portada (permiso 9)

        /// <summary>§7.15: todas las fotos de portada de la empresa, en cualquier estado, en ResultadoFotosDePortada.</summary>
        [Script("console/fotosDePortadas")]
        static object FotosDePortadas(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var respuesta = p.SinPermiso(empresaId, Permiso.FotosDePortada) ?? Respuesta.Exito();
            var fotos = new JsonArray();
            if (respuesta.Bool("IsOperacionExitosa"))
            {
                var hoy = DateTime.Now;
                foreach (var f in p.Datos.Filas("FotosDePortada")
                             .Where(f => f.Entero("EmpresaId") == empresaId && !f.Bool("IsEliminado"))
                             .OrderByDescending(f => f.Bool("IsSiempreMostrarPrimero")).ThenBy(f => f.Entero("Id")))
                    fotos.Add(Vistas.FotoDePortada(p, f, hoy));
            }
            respuesta["Directorio"] = "";
            respuesta["Fotos"] = fotos;
            return respuesta;
        }

        /// <summary>
        /// §7.16: guarda una foto de portada (sin Id o Id "0" = nueva, que pide Imagen). Las fechas solo cuentan si
        /// IsFechaProgramada. EmpresaGrupoId/ApiKeyId 0 = todos.
        /// </summary>
        [Script("console/guardarFotoDePortada")]
        static object GuardarFotoDePortada(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.FotosDePortada);
            if (error != null) return error;

            JsonObject fila = null;
            if (p.Entero("Id") != 0)
            {
                fila = p.Datos.Buscar("FotosDePortada", "Id", p.Entero("Id"));
                if (fila == null || fila.Entero("EmpresaId") != empresaId) return Respuesta.Error("La foto de portada no existe.");
            }
            string url = p.GuardarFoto(p.Texto("Imagen"), "portadas");
            if (fila == null)
            {
                if (url == null) return Respuesta.Error("Debe cargar la imagen de la foto de portada.");
                fila = p.Datos.Agregar("FotosDePortada", new JsonObject
                {
                    ["Id"] = p.Datos.NuevoId("FotosDePortada", "Id"),
                    ["EmpresaId"] = empresaId,
                    ["ContViewsUrl"] = 0,
                    ["IsEliminado"] = false
                });
            }
            if (url != null) fila["NameFoto"] = url;
            fila["EmpresaGrupoId"] = p.Entero("EmpresaGrupoId");
            fila["ApiKeyId"] = p.Entero("ApiKeyId");
            fila["AppBuildString"] = p.Texto("AppBuildString").Trim();
            fila["Titulo"] = p.Texto("Titulo");
            fila["SubTitulo"] = p.Texto("SubTitulo");
            fila["Url"] = p.Texto("Url").Trim();
            fila["IsSiempreMostrarPrimero"] = p.Bool("IsSiempreMostrarPrimero");
            bool programada = p.Bool("IsFechaProgramada");
            fila["IsFechaProgramada"] = programada;
            fila["FechaDeInicio"] = programada ? p.Texto("FechaDeInicio") : "";
            fila["FechaDeCulminacion"] = programada ? p.Texto("FechaDeCulminacion") : "";
            return Respuesta.Exito("Foto de portada guardada", fila.Entero("Id"));
        }

        /// <summary>§7.17: elimina una foto de portada de la empresa.</summary>
        [Script("console/eliminarFotoDePortada")]
        static object EliminarFotoDePortada(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.FotosDePortada);
            if (error != null) return error;
            var fila = p.Datos.Buscar("FotosDePortada", "Id", p.Entero("FotoDePortadaId"));
            if (fila == null || fila.Entero("EmpresaId") != empresaId) return Respuesta.Error("La foto de portada no existe.");
            p.Datos.Quitar("FotosDePortada", fila);
            return Respuesta.Exito("Foto de portada eliminada", fila.Entero("Id"));
        }

        // ---------------------------------------------------------------- permisos por usuario (permiso 11)

        /// <summary>§7.19: los clientes con algún permiso en la empresa, cada uno con todo el catálogo marcado.</summary>
        [Script("console/usuariosConPermisosAsignados")]
        static object UsuariosConPermisosAsignados(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var lista = new JsonArray();
            if (!p.TienePermiso(empresaId, Permiso.AsignacionDePermisos)) return lista;
            foreach (var fila in p.Datos.Filas("UsuariosPermisos").Where(f => f.Entero("EmpresaId") == empresaId).OrderBy(f => f.Entero("ClienteId")))
            {
                var cliente = p.Datos.Cliente(fila.Entero("ClienteId"));
                var asignados = p.Datos.PermisosDe(fila.Entero("ClienteId"), empresaId);
                if (cliente == null || asignados.Count == 0) continue;
                var permisos = new JsonArray();
                foreach (var permiso in p.Datos.Filas("Permisos").OrderBy(x => x.Entero("Id")))
                    permisos.Add(new JsonObject
                    {
                        ["PermisoId"] = permiso.Entero("Id"),
                        ["PermisoNombre"] = permiso.Texto("Nombre"),
                        ["IsPermisoAsignado"] = asignados.Contains(permiso.Entero("Id"))
                    });
                lista.Add(new JsonObject
                {
                    ["PersonaId"] = cliente.Entero("ClienteId"),
                    ["Nombre"] = cliente.Texto("NombreOrRazonSocial"),
                    ["Email"] = cliente.Texto("Email"),
                    ["Telefono"] = cliente.Texto("Telefono"),
                    ["Permisos"] = permisos
                });
            }
            return lista;
        }

        /// <summary>§7.20: reemplaza los permisos en la empresa del cliente registrado con ese correo (lista vacía = ninguno).</summary>
        [Script("console/guardarPermisosDelUsuario")]
        static object GuardarPermisosDelUsuario(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.AsignacionDePermisos);
            if (error != null) return error;
            string email = p.Texto("Email").Trim();
            if (email == "") return Respuesta.Error("Debe indicar la dirección de correo del usuario.");
            var cliente = p.Datos.ClientePorEmail(email);
            if (cliente == null) return Respuesta.Error("No hay un usuario registrado con la dirección de correo " + email + ".");
            var catalogo = p.Datos.Filas("Permisos").Select(x => x.Entero("Id")).ToList();
            p.Datos.AsignarPermisos(cliente.Entero("ClienteId"), empresaId, p.Cuerpo.Enteros("IdsPermisosAsignados").Where(catalogo.Contains));
            return Respuesta.Exito("Se guardaron los permisos de " + cliente.Texto("NombreOrRazonSocial") + ".", cliente.Entero("ClienteId"));
        }

        // ---------------------------------------------------------------- reclamos y sugerencias (permiso 1)

        /// <summary>
        /// §7.21: los mensajes enviados a la empresa, los más nuevos primero, con los datos del cliente que lo envió,
        /// el tipo de mensaje y la calificación que dio a la respuesta.
        /// </summary>
        [Script("console/reclamosAndSugerencias")]
        static object ReclamosAndSugerencias(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var lista = new JsonArray();
            if (!p.TienePermiso(empresaId, Permiso.ReclamosYSugerencias)) return lista;
            foreach (var r in p.Datos.Filas("ReclamosOrSugerencias")
                         .Where(r => r.Entero("EmpresaId") == empresaId)
                         .OrderByDescending(r => r.Texto("MensajeFechaAndHora"), StringComparer.Ordinal))
            {
                var cliente = p.Datos.Cliente(r.Entero("ClienteId")) ?? new JsonObject();
                var tipo = p.Datos.Buscar("TiposDeReclamosOrSugerencias", "Id", r.Entero("TipoId")) ?? new JsonObject();
                var calificacion = p.Datos.Buscar("TiposDeCalificaciones", "Id", r.Entero("TipoDeCalificacionId")) ?? new JsonObject();
                var tipoPersona = p.Datos.Buscar("TiposDePersonas", "Id", cliente.Entero("TipoPersonaId")) ?? new JsonObject();
                lista.Add(new JsonObject
                {
                    ["ReclamoOrSugerenciaId"] = r.Entero("ReclamoOrSugerenciaId"),
                    ["MensajeFechaAndHora"] = r.Texto("MensajeFechaAndHora"),
                    ["Identificacion"] = Vistas.IdentificacionConTipo(p, cliente.Entero("TipoPersonaId"), cliente.Texto("Identificacion")),
                    ["SourceFotoPersona"] = p.Url(cliente.Texto("SourceFotoDePerfil")),
                    ["NombreOrRazonSocial"] = cliente.Texto("NombreOrRazonSocial"),
                    ["DireccionFiscal"] = cliente.Texto("DireccionFiscal"),
                    ["Telefono"] = cliente.Texto("Telefono"),
                    ["Email"] = cliente.Texto("Email"),
                    ["TipoDePersona"] = tipoPersona.Texto("Nombre"),
                    ["TipoDeGenero"] = (p.Datos.Buscar("TiposDeGeneros", "Id", cliente.Entero("GeneroId")) ?? new JsonObject()).Texto("Nombre"),
                    ["Pais"] = (p.Datos.Buscar("Paises", "Id", cliente.Entero("PaisId")) ?? new JsonObject()).Texto("Nombre"),
                    ["Asunto"] = r.Texto("Asunto"),
                    ["Descripcion"] = r.Texto("Descripcion"),
                    ["IsRespondido"] = r.Bool("IsRespondido"),
                    ["ColorStatusRespuesta"] = r.Bool("IsRespondido") ? "Green" : "Orange",
                    ["Respuesta"] = r.Texto("Respuesta"),
                    ["RespondidoPor"] = r.Texto("RespondidoPor"),
                    ["RespondidoFecha"] = r.Texto("RespondidoFecha"),
                    ["TipoReclamoNombre"] = tipo.Texto("Nombre"),
                    ["TipoReclamoColor"] = tipo.Texto("Color"),
                    ["TipoDeCalificacionId"] = calificacion.Entero("Id"),
                    ["TipoDeCalificacionNombre"] = calificacion.Texto("Nombre"),
                    ["TipoDeCalificacionPuntaje"] = calificacion.Entero("Puntaje"),
                    ["TipoDeCalificacionColor"] = calificacion.Texto("Color"),
                    ["AppName"] = r.Texto("AppName"),
                    ["AppVersion"] = r.Texto("AppVersion"),
                    ["DispositivoManufacturer"] = r.Texto("DispositivoManufacturer"),
                    ["DispositivoModel"] = r.Texto("DispositivoModel"),
                    ["SistemaOperativoNombre"] = r.Texto("SistemaOperativoNombre"),
                    ["SistemaOperativoVersion"] = r.Texto("SistemaOperativoVersion")
                });
            }
            return lista;
        }

        /// <summary>§7.22: guarda la respuesta (1 a 500 caracteres) de un mensaje sin responder: quién, cuándo y qué.</summary>
        [Script("console/enviarRespuestaDeReclamoOrSugerencia")]
        static object EnviarRespuestaDeReclamoOrSugerencia(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.ReclamosYSugerencias);
            if (error != null) return error;
            var fila = p.Datos.Buscar("ReclamosOrSugerencias", "ReclamoOrSugerenciaId", p.Entero("ReclamoOrSugerenciaId"));
            if (fila == null || fila.Entero("EmpresaId") != empresaId) return Respuesta.Error("El mensaje no existe.");
            if (fila.Bool("IsRespondido")) return Respuesta.Error("El mensaje ya fue respondido.");
            string respuesta = p.Texto("Respuesta").Trim();
            if (respuesta.Length < 1 || respuesta.Length > 500) return Respuesta.Error("La respuesta debe tener entre 1 y 500 caracteres.");
            fila["Respuesta"] = respuesta;
            fila["IsRespondido"] = true;
            fila["RespondidoPor"] = p.Cliente.Texto("NombreOrRazonSocial");
            fila["RespondidoPorClienteId"] = p.ClienteId;
            fila["RespondidoFecha"] = Almacen.Ahora();
            return Respuesta.Exito("Respuesta enviada", fila.Entero("ReclamoOrSugerenciaId"));
        }

        // ---------------------------------------------------------------- búsquedas sin resultados (permiso 10)

        /// <summary>
        /// §7.18: las búsquedas sin resultados de la empresa desde FechaDeInicio, agrupadas por texto (sin distinguir
        /// mayúsculas): cuántas veces (suma de Cantidad; una fila sin Cantidad cuenta 1) y la fecha de la última.
        /// </summary>
        [Script("console/busquedasSinResultados")]
        static object BusquedasSinResultados(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var lista = new JsonArray();
            if (!p.TienePermiso(empresaId, Permiso.BusquedasSinResultados)) return lista;
            DateTime.TryParse(p.Texto("FechaDeInicio"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var desde);
            var grupos = p.Datos.Filas("BusquedasSinResultados")
                .Where(b => b.Entero("EmpresaId") == empresaId && b.Texto("Texto").Trim() != "")
                .Where(b => DateTime.TryParse(b.Texto("Fecha"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var f) && f.Date >= desde.Date)
                .GroupBy(b => b.Texto("Texto").Trim().ToLowerInvariant())
                .Select(g => new
                {
                    Ultima = g.OrderByDescending(b => b.Texto("Fecha"), StringComparer.Ordinal).First(),
                    Cantidad = g.Sum(b => Math.Max(1, b.Entero("Cantidad")))
                })
                .OrderByDescending(g => g.Cantidad).ThenByDescending(g => g.Ultima.Texto("Fecha"), StringComparer.Ordinal);
            foreach (var g in grupos)
                lista.Add(new JsonObject
                {
                    ["Busqueda"] = g.Ultima.Texto("Texto").Trim(),
                    ["UltimaBusqueda"] = g.Ultima.Texto("Fecha"),
                    ["CantClientes"] = g.Cantidad
                });
            return lista;
        }
    }
}
