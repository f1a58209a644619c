// Sustituto del API web de la tienda (scripts PHP): el arranque de la app — listado de tiendas, datos de la portada con inicio de sesión silencioso, y la verificación de conexión.
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>Trabajos J1–J2 (abrir la app en una tienda, cambiar de tienda): endpoints.md §2.1, §3.1, §3.2, §8.</summary>
    public static class Inicio
    {
        /// <summary>§2.1: responde exactamente <c>true</c> (4 bytes, sin comillas).</summary>
        [Script("verificador/isConexion")]
        static object IsConexion(Peticion p) => Respuesta.Texto("true");

        /// <summary>
        /// §8: tipos de empresas. IsConEmpresasRegistradas = solo los que tienen alguna tienda visible;
        /// RegistroEnCero no vacío antepone {Id:0, Nombre:RegistroEnCero}.
        /// </summary>
        [Script("coleccion/tiposDeEmpresas")]
        static object TiposDeEmpresas(Peticion p)
        {
            var empresas = p.Datos.Filas("Empresas").Where(e => Vistas.EmpresaVisible(p, e)).ToList();
            var lista = new JsonArray();
            if (p.Texto("RegistroEnCero") != "")
                lista.Add(new JsonObject { ["Id"] = 0, ["Nombre"] = p.Texto("RegistroEnCero") });
            foreach (var tipo in p.Datos.Filas("TiposDeEmpresas").OrderBy(t => t.Entero("Id")))
            {
                if (p.Bool("IsConEmpresasRegistradas") && !empresas.Any(e => e.Entero("TipoDeEmpresaId") == tipo.Entero("Id"))) continue;
                lista.Add(new JsonObject { ["Id"] = tipo.Entero("Id"), ["Nombre"] = tipo.Texto("Nombre") });
            }
            return lista;
        }

        /// <summary>
        /// §3.1: tiendas visibles para quien llama, filtradas por EmpresaId (exacto, si ≠ 0), FiltroBuscador (el nombre
        /// lo contiene, sin distinguir mayúsculas) y TipoDeEmpresaId (si ≠ 0). Lista desnuda de Empresa.
        /// </summary>
        [Script("coleccion/empresas")]
        static object Empresas(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            string filtro = p.Texto("FiltroBuscador").Trim();
            int tipo = p.Entero("TipoDeEmpresaId");
            var lista = new JsonArray();
            foreach (var e in p.Datos.Filas("Empresas").OrderBy(e => e.Entero("EmpresaId")))
            {
                if (!Vistas.EmpresaVisible(p, e)) continue;
                if (empresaId != 0 && e.Entero("EmpresaId") != empresaId) continue;
                if (filtro != "" && e.Texto("Nombre").IndexOf(filtro, StringComparison.OrdinalIgnoreCase) < 0) continue;
                if (tipo != 0 && e.Entero("TipoDeEmpresaId") != tipo) continue;
                lista.Add(Vistas.Empresa(p, e));
            }
            return lista;
        }

        /// <summary>
        /// §3.2: todo lo de la portada de una tienda. Si Username/Password autentican (correo verificado) se abre una
        /// sesión y se devuelve UserSesion; si no, UserSesion es null. PermisosAsignados son los del usuario de las
        /// credenciales o, si no, del ClienteTokenSecurity, en esa tienda ([] para un invitado).
        /// Tienda inexistente o no visible → HTTP 404 (la app no cambia nada).
        /// </summary>
        [Script("fenroza/datosTiendaOnline")]
        static object DatosTiendaOnline(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            int grupoId = p.Entero("EmpresaGrupoId");
            var empresa = p.Datos.Empresa(empresaId);
            if (!Vistas.EmpresaVisible(p, empresa))
                return Respuesta.NoEncontrado("No existe la tienda " + empresaId);

            JsonObject sesion = null;
            var cliente = p.Datos.ClientePorCredenciales(p.Texto("Username"), p.Texto("Password"));
            if (cliente != null && cliente.Bool("IsCorreoVerificado"))
            {
                sesion = Vistas.UserSesion(p, cliente, p.Datos.NuevaSesion(cliente.Entero("ClienteId")), empresaId);
                // Los favoritos de los destacados son los de este cliente.
                p.Cliente = cliente;
            }
            else
                cliente = p.Cliente;

            var permisos = new JsonArray();
            if (cliente != null)
            {
                foreach (int id in p.Datos.PermisosDe(cliente.Entero("ClienteId"), empresaId)) permisos.Add(id);
                // La última tienda abierta: autentificarse (que no recibe empresa) puede dar los permisos de esta.
                cliente["UltimaEmpresaId"] = empresaId;
            }

            var hoy = DateTime.Now;
            var fotos = p.Datos.Filas("FotosDePortada")
                .Where(f => f.Entero("EmpresaId") == empresaId && Vistas.FotoDePortadaVisible(p, f, grupoId, hoy))
                .OrderByDescending(f => f.Bool("IsSiempreMostrarPrimero")).ThenBy(_ => Random.Shared.Next())
                .Select(f => (JsonNode)Vistas.FotoDePortada(p, f, hoy));

            var destacados = Vistas.ProductosVisibles(p, empresaId, grupoId)
                .Where(f => f.Bool("IsProductoDestacado"))
                .Select(f => (JsonNode)Vistas.ProductoBuscado(p, f, grupoId));

            var respuestaFotos = Respuesta.Exito();
            respuestaFotos["Directorio"] = "";
            respuestaFotos["Fotos"] = new JsonArray(fotos.ToArray());

            var respuestaDestacados = Respuesta.Exito();
            respuestaDestacados["DirectorioFotosProductos"] = "";
            respuestaDestacados["DirectorioFotosSucursales"] = "";
            respuestaDestacados["Productos"] = new JsonArray(destacados.ToArray());

            return new JsonObject
            {
                ["Empresa"] = Vistas.Empresa(p, empresa),
                ["UserSesion"] = sesion,
                ["PermisosAsignados"] = permisos,
                ["FotosDePortadas"] = respuestaFotos,
                ["HashtagsDePortada"] = Vistas.HashtagsDePortada(p, empresaId),
                ["RespuestaProductosDestacados"] = respuestaDestacados,
                ["RedesSociales"] = Vistas.RedesSociales(p, empresaId),
                ["MediosDePagosAceptados"] = Vistas.MediosDePagosAceptados(p, empresa)
            };
        }
    }
}
