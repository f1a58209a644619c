// Sustituto del API web de la tienda (scripts PHP): lo que un script recibe (parámetros, cliente, permisos, fotos) y el sobre de respuesta.
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Una llamada a un script. Uso típico dentro de un script:
    /// <code>
    /// int empresaId = p.Entero("EmpresaId");            // acepta 7 o "7"
    /// if (p.Cliente == null) return Respuesta.Error("Debe iniciar sesión.");
    /// var error = p.SinPermiso(empresaId, Permiso.Hashtag); if (error != null) return error;
    /// string url = p.GuardarFoto(p.Texto("Imagen"), "hashtags");   // URL absoluta, o null si no es una foto
    /// return Respuesta.Exito("Guardado", id);
    /// </code>
    /// </summary>
    public class Peticion
    {
        public HttpContext Contexto { get; }
        public Almacen Datos { get; }
        /// <summary>El cuerpo JSON recibido (siempre un objeto; {} si vino vacío).</summary>
        public JsonObject Cuerpo { get; }
        /// <summary>"carpeta/script", p. ej. "fenroza/datosTiendaOnline".</summary>
        public string Script { get; }

        public Peticion(HttpContext contexto, Almacen datos, JsonObject cuerpo, string script)
        {
            Contexto = contexto;
            Datos = datos;
            Cuerpo = cuerpo;
            Script = script;
        }

        // ---------------------------------------------------------------- parámetros (número o texto, §0.2)

        public string Texto(string clave) => Cuerpo.Texto(clave);
        public int Entero(string clave) => Cuerpo.Entero(clave);
        public decimal Decimal(string clave) => Cuerpo.Decimal(clave);
        public bool Bool(string clave) => Cuerpo.Bool(clave);
        public JsonObject Objeto(string clave) => Cuerpo.Objeto(clave);
        public JsonArray Lista(string clave) => Cuerpo.Lista(clave);
        public bool Tiene(string clave) => Cuerpo.ContainsKey(clave) && Cuerpo[clave] != null;

        /// <summary>InformacionClienteApi que la app añade a cada petición (App, Dispositivo…); {} si falta.</summary>
        public JsonObject InformacionClienteApi => Cuerpo.Objeto("InformacionClienteApi") ?? new JsonObject();

        // ---------------------------------------------------------------- sesión y permisos

        public string Token => Texto("ClienteTokenSecurity");

        JsonObject cliente;
        bool clienteBuscado;

        /// <summary>El cliente del ClienteTokenSecurity recibido, o null para un invitado; el script que lo identifica de otra forma (credenciales) lo fija.</summary>
        public JsonObject Cliente
        {
            get
            {
                if (!clienteBuscado) { cliente = Datos.ClientePorToken(Token); clienteBuscado = true; }
                return cliente;
            }
            set { cliente = value; clienteBuscado = true; }
        }

        public int ClienteId => Cliente == null ? 0 : Cliente.Entero("ClienteId");

        public bool TienePermiso(int empresaId, int permisoId) => Cliente != null && Datos.TienePermiso(ClienteId, empresaId, permisoId);

        /// <summary>null si el cliente del token tiene el permiso en la empresa; si no, el sobre de error para devolver.</summary>
        public JsonObject SinPermiso(int empresaId, int permisoId)
        {
            if (Cliente == null) return Respuesta.Error("Debe iniciar sesión para realizar esta operación.");
            if (!TienePermiso(empresaId, permisoId)) return Respuesta.Error("No tiene permiso para realizar esta operación.");
            return null;
        }

        // ---------------------------------------------------------------- fotos

        /// <summary>"http://127.0.0.1:5080/" — esquema y host de ESTE servidor, tal como los usó la petición.</summary>
        public string UrlBase => Contexto.Request.Scheme + "://" + Contexto.Request.Host.Value + "/";

        /// <summary>
        /// URL absoluta de una foto guardada: una ruta relativa ("media/semilla/…") se completa con UrlBase; una URL
        /// absoluta se devuelve igual; null o "" dan "" (la app oculta la foto).
        /// </summary>
        public string Url(string ruta)
        {
            if (string.IsNullOrWhiteSpace(ruta)) return "";
            if (ruta.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || ruta.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return ruta;
            return UrlBase + ruta.TrimStart('/');
        }

        /// <summary>
        /// Guarda una foto subida en base64 (como la manda la app) bajo media/subidas/{carpeta}/ y devuelve su URL
        /// absoluta, que se puede guardar tal cual en una fila. null si el texto está vacío o no es base64.
        /// </summary>
        public string GuardarFoto(string base64, string carpeta)
        {
            string ruta = Fotos.Guardar(Datos, base64, carpeta);
            return ruta == null ? null : Url(ruta);
        }
    }

    /// <summary>El sobre común ResultadoWebService {IsOperacionExitosa, Mensaje, IdAfectado…}.</summary>
    public static class Respuesta
    {
        /// <summary>Sobre de éxito; es un JsonObject, así se le pueden añadir campos (p. ej. ["NumeroWhatsApp"]).</summary>
        public static JsonObject Exito(string mensaje = "", int idAfectado = 0) => Sobre(true, mensaje, idAfectado);

        /// <summary>Error de negocio: HTTP 200 con IsOperacionExitosa false y un Mensaje que la app muestra tal cual.</summary>
        public static JsonObject Error(string mensaje) => Sobre(false, mensaje, 0);

        public static JsonObject Sobre(bool exito, string mensaje, int idAfectado) => new JsonObject
        {
            ["IsOperacionExitosa"] = exito,
            ["IsServicioEnMantenimiento"] = false,
            ["IsRequiereActualizacionApp"] = false,
            ["Mensaje"] = mensaje ?? "",
            ["IdAfectado"] = idAfectado
        };

        /// <summary>Un cuerpo de texto tal cual (p. ej. "true" de verificador/isConexion).</summary>
        public static IResult Texto(string texto) => Results.Text(texto, "text/plain; charset=utf-8");

        /// <summary>HTTP 404: la app lo trata como "sin respuesta".</summary>
        public static IResult NoEncontrado(string mensaje = "") => Results.NotFound(mensaje);
    }

    /// <summary>Ids de permisos (src/Lib/Model/Permiso.cs, endpoints.md §11; 6 y 7 los añade el equipo de la app).</summary>
    public static class Permiso
    {
        public const int ReclamosYSugerencias = 1;
        public const int Hashtag = 2;
        public const int FotosDeProductos = 3;
        public const int PedidosRecibidos = 4;
        public const int PagosRecibidos = 5;
        public const int PedidosPorFacturar = 6;
        public const int PedidosPorDespachar = 7;
        public const int ProductosDestacados = 8;
        public const int FotosDePortada = 9;
        public const int BusquedasSinResultados = 10;
        public const int AsignacionDePermisos = 11;
        public const int EdicionDeRegistroDeEmpresa = 12;
        public const int FichasDeProductos = 13;
        public const int InventarioDeProductos = 14;
        public const int LineasYSubLineas = 15;
        public const int InterEmpresas = 18;
    }
}
