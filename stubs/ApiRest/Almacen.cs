// Sustituto del API web de la tienda (scripts PHP): los datos en memoria que en el servidor real están en su base de datos.
//
// Cómo lo usa un archivo de área:
//  * Los datos son tablas con nombre (JsonArray de filas JsonObject) cargadas de datos.json; una tabla que no
//    existe se crea vacía al pedirla, así un área nueva puede tener sus propias tablas sin editar datos.json.
//  * Leer:    foreach (var f in p.Datos.Filas("Fichas")) if (f.Entero("EmpresaId") == id) …
//             var ficha = p.Datos.Buscar("Fichas", "Id", 3);          // null si no está
//  * Escribir: var fila = new JsonObject { ["Id"] = p.Datos.NuevoId("Lineas", "Id"), ["Nombre"] = "…" };
//             p.Datos.Agregar("Lineas", fila);   fila["Nombre"] = "otro";   p.Datos.Quitar("Lineas", fila);
//  * Los campos se leen con Texto/Entero/Decimal/Bool/Objeto/Lista (Valores, abajo): toleran números enviados
//    como texto y campos ausentes. Las filas usan los nombres de los modelos de la app (PascalCase).
//  * Cada script corre con el almacén bloqueado (lock), así que no hace falta sincronizar nada.
//  * Para poner un nodo del almacén dentro de una respuesta, cópielo con .DeepClone() (un nodo tiene un solo padre).
//  * Tablas de la semilla: Paises, TiposDePersonas, TiposDeGeneros, TiposDeMonedas, TiposDeEmpresas, EstadosDelPais,
//    LocalidadesDelEstadoDelPais, EntidadesBancarias, RedesSociales (catálogo), Permisos, TiposDeIva,
//    TiposDeReclamosOrSugerencias, TiposDeCalificaciones, Aplicaciones, Empresas, EmpresaGrupos, Sucursales,
//    EmpresaCuentasBancarias, EmpresaCuentasPayPal, EmpresaRedesSociales, EmpresaEnlacesDeInteres, Lineas,
//    SubLineas, Fichas, InventarioProductos, Hashtags, FotosDePortada, Clientes, UsuariosPermisos, Sesiones,
//    Favoritos, ReclamosOrSugerencias. Las fotos subidas se guardan en Archivos (ruta → bytes).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ApiRest
{
    public class Almacen
    {
        public JsonObject Raiz { get; private set; }

        /// <summary>Fotos subidas: ruta relativa ("media/subidas/…") → bytes y tipo.</summary>
        public Dictionary<string, (byte[] Bytes, string Tipo)> Archivos { get; } =
            new Dictionary<string, (byte[] Bytes, string Tipo)>(StringComparer.OrdinalIgnoreCase);

        public static Almacen Cargar(string archivo)
        {
            var raiz = JsonNode.Parse(File.ReadAllText(archivo), documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }) as JsonObject;
            if (raiz == null) throw new InvalidDataException("datos.json debe ser un objeto con tablas");
            return new Almacen { Raiz = raiz };
        }

        // ---------------------------------------------------------------- tablas

        /// <summary>La tabla; si no existe se crea vacía.</summary>
        public JsonArray Tabla(string nombre)
        {
            if (Raiz[nombre] is JsonArray tabla) return tabla;
            tabla = new JsonArray();
            Raiz[nombre] = tabla;
            return tabla;
        }

        /// <summary>Copia de la lista de filas (se puede agregar o quitar mientras se recorre).</summary>
        public List<JsonObject> Filas(string tabla) => Tabla(tabla).OfType<JsonObject>().ToList();

        public JsonObject Buscar(string tabla, string campoId, int id) =>
            Tabla(tabla).OfType<JsonObject>().FirstOrDefault(f => f.Entero(campoId) == id);

        public int NuevoId(string tabla, string campoId) =>
            Tabla(tabla).OfType<JsonObject>().Select(f => f.Entero(campoId)).DefaultIfEmpty(0).Max() + 1;

        public JsonObject Agregar(string tabla, JsonObject fila)
        {
            Tabla(tabla).Add(fila);
            return fila;
        }

        public bool Quitar(string tabla, JsonObject fila) => Tabla(tabla).Remove(fila);

        // ---------------------------------------------------------------- búsquedas comunes

        public JsonObject Empresa(int empresaId) => Buscar("Empresas", "EmpresaId", empresaId);

        public JsonObject Cliente(int clienteId) => Buscar("Clientes", "ClienteId", clienteId);

        public JsonObject ClientePorEmail(string email) =>
            Filas("Clientes").FirstOrDefault(c => string.Equals(c.Texto("Email").Trim(), (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>El cliente si email y clave coinciden (no mira si el correo está verificado), si no null.</summary>
        public JsonObject ClientePorCredenciales(string email, string password)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) return null;
            var cliente = ClientePorEmail(email);
            return cliente != null && cliente.Texto("Password") == password ? cliente : null;
        }

        // ---------------------------------------------------------------- sesiones (ClienteTokenSecurity)

        /// <summary>Abre una sesión nueva del cliente y devuelve su token.</summary>
        public string NuevaSesion(int clienteId)
        {
            string token = Guid.NewGuid().ToString("N");
            Agregar("Sesiones", new JsonObject { ["Token"] = token, ["ClienteId"] = clienteId, ["Fecha"] = Ahora() });
            return token;
        }

        /// <summary>El cliente del token, o null (invitado, token vacío o cerrado).</summary>
        public JsonObject ClientePorToken(string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            var sesion = Filas("Sesiones").FirstOrDefault(s => s.Texto("Token") == token);
            return sesion == null ? null : Cliente(sesion.Entero("ClienteId"));
        }

        public void CerrarSesion(string token)
        {
            foreach (var s in Filas("Sesiones").Where(s => s.Texto("Token") == token))
                Quitar("Sesiones", s);
        }

        // ---------------------------------------------------------------- permisos por (cliente, empresa)

        /// <summary>Ids de permisos del cliente en la empresa (tabla UsuariosPermisos: {ClienteId, EmpresaId, Permisos:[…]}).</summary>
        public List<int> PermisosDe(int clienteId, int empresaId)
        {
            var fila = Filas("UsuariosPermisos").FirstOrDefault(f => f.Entero("ClienteId") == clienteId && f.Entero("EmpresaId") == empresaId);
            return fila == null ? new List<int>() : fila.Lista("Permisos").Select(n => n.Entero()).Distinct().OrderBy(n => n).ToList();
        }

        public bool TienePermiso(int clienteId, int empresaId, int permisoId) => PermisosDe(clienteId, empresaId).Contains(permisoId);

        /// <summary>Reemplaza los permisos del cliente en la empresa (lista vacía = ninguno).</summary>
        public void AsignarPermisos(int clienteId, int empresaId, IEnumerable<int> permisos)
        {
            var fila = Filas("UsuariosPermisos").FirstOrDefault(f => f.Entero("ClienteId") == clienteId && f.Entero("EmpresaId") == empresaId);
            if (fila == null)
                fila = Agregar("UsuariosPermisos", new JsonObject { ["ClienteId"] = clienteId, ["EmpresaId"] = empresaId });
            var lista = new JsonArray();
            foreach (int id in permisos.Distinct().OrderBy(n => n)) lista.Add(id);
            fila["Permisos"] = lista;
        }

        /// <summary>Fecha y hora actual como la app las lee ("yyyy-MM-dd HH:mm:ss").</summary>
        public static string Ahora() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Lectura tolerante de campos JSON (parámetros de la petición o filas del almacén). La app manda el mismo
    /// parámetro a veces como número y a veces como texto ("EmpresaId": 7 o "7"); estas funciones aceptan ambos.
    /// Un campo ausente o null da "", 0, 0m o false.
    /// </summary>
    public static class Valores
    {
        public static string Texto(this JsonNode nodo, string clave) => Texto(Campo(nodo, clave));
        public static int Entero(this JsonNode nodo, string clave) => Entero(Campo(nodo, clave));
        public static decimal Decimal(this JsonNode nodo, string clave) => Decimal(Campo(nodo, clave));
        public static bool Bool(this JsonNode nodo, string clave) => Bool(Campo(nodo, clave));

        /// <summary>El objeto anidado, o null si no hay.</summary>
        public static JsonObject Objeto(this JsonNode nodo, string clave) => Campo(nodo, clave) as JsonObject;

        /// <summary>La lista anidada, o una lista vacía suelta (solo para leer) si no hay.</summary>
        public static JsonArray Lista(this JsonNode nodo, string clave) => Campo(nodo, clave) as JsonArray ?? new JsonArray();

        /// <summary>Una lista de enteros ([1,"2",3]).</summary>
        public static List<int> Enteros(this JsonNode nodo, string clave) => Lista(nodo, clave).Select(n => Entero(n)).ToList();

        /// <summary>Una lista de textos.</summary>
        public static List<string> Textos(this JsonNode nodo, string clave) => Lista(nodo, clave).Select(n => Texto(n)).ToList();

        static JsonNode Campo(JsonNode nodo, string clave)
        {
            if (nodo is not JsonObject objeto) return null;
            if (objeto.TryGetPropertyValue(clave, out var valor)) return valor;
            // Json.NET en la app no distingue mayúsculas; aquí tampoco.
            foreach (var par in objeto)
                if (string.Equals(par.Key, clave, StringComparison.OrdinalIgnoreCase)) return par.Value;
            return null;
        }

        public static string Texto(this JsonNode valor)
        {
            if (valor == null) return "";
            switch (valor.GetValueKind())
            {
                case JsonValueKind.String: return valor.GetValue<string>();
                case JsonValueKind.Null: return "";
                case JsonValueKind.True: return "true";
                case JsonValueKind.False: return "false";
                default: return valor.ToJsonString();
            }
        }

        public static decimal Decimal(this JsonNode valor)
        {
            if (valor == null) return 0m;
            switch (valor.GetValueKind())
            {
                case JsonValueKind.Number: return ANumero(valor.ToJsonString());
                case JsonValueKind.String: return ANumero(valor.GetValue<string>());
                case JsonValueKind.True: return 1m;
                default: return 0m;
            }
        }

        public static int Entero(this JsonNode valor) => (int)Math.Truncate(Decimal(valor));

        public static bool Bool(this JsonNode valor)
        {
            if (valor == null) return false;
            switch (valor.GetValueKind())
            {
                case JsonValueKind.True: return true;
                case JsonValueKind.Number: return Decimal(valor) != 0m;
                case JsonValueKind.String:
                    string t = valor.GetValue<string>().Trim().ToLowerInvariant();
                    return t == "true" || t == "1" || t == "si" || t == "sí";
                default: return false;
            }
        }

        static decimal ANumero(string texto)
        {
            texto = (texto ?? "").Trim();
            if (decimal.TryParse(texto, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
            // "12,5" (coma decimal, como escribe un teléfono en español)
            if (!texto.Contains('.') && decimal.TryParse(texto.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return 0m;
        }
    }
}
