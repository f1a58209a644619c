// Sustituto del API web de la tienda (scripts PHP): el servidor mínimo que atiende los scripts y sirve las fotos.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Arranca el servidor. Cada llamada carga datos frescos de datos.json, así cada prueba empieza de cero:
    /// <code>var app = Servidor.Iniciar("http://127.0.0.1:5123"); var datos = Servidor.Datos(app); … await app.DisposeAsync();</code>
    /// </summary>
    public static class Servidor
    {
        public const string RutaScripts = "/apirest/versiones/1520200412/servicios/";

        /// <summary>Los nombres de propiedades se escriben tal cual (PascalCase, como los modelos de la app).</summary>
        public static readonly JsonSerializerOptions OpcionesJson = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string ArchivoDatosPorOmision => Path.Combine(AppContext.BaseDirectory, "datos.json");

        /// <summary>
        /// Construye y ARRANCA el servidor en la url dada (p. ej. http://127.0.0.1:5080) con datos frescos
        /// cargados de archivoDatos (null = datos.json junto a la dll). Devuelve la aplicación ya escuchando.
        /// </summary>
        public static WebApplication Iniciar(string url, string archivoDatos = null)
        {
            var almacen = Almacen.Cargar(archivoDatos ?? ArchivoDatosPorOmision);

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(almacen);

            var app = builder.Build();

            app.MapMethods(RutaScripts + "{carpeta}/{script}.php", new[] { "POST", "GET" },
                (HttpContext contexto, string carpeta, string script) => AtenderScript(contexto, almacen, carpeta + "/" + script));
            app.MapGet("/media/{**ruta}", (string ruta) => Fotos.Servir(almacen, "media/" + ruta));

            // Sin el contexto de sincronización de quien llama (la app tiene su propio hilo de interfaz).
            Task.Run(() => app.StartAsync()).GetAwaiter().GetResult();
            return app;
        }

        /// <summary>Los datos en memoria de un servidor iniciado, para que una prueba mire lo que se guardó.</summary>
        public static Almacen Datos(WebApplication app) => app.Services.GetRequiredService<Almacen>();

        static async Task<IResult> AtenderScript(HttpContext contexto, Almacen almacen, string nombre)
        {
            var manejador = Scripts.Buscar(nombre);
            if (manejador == null)
                return Results.NotFound("Script desconocido: " + nombre);

            JsonObject cuerpo;
            try
            {
                string texto = await new StreamReader(contexto.Request.Body).ReadToEndAsync();
                cuerpo = string.IsNullOrWhiteSpace(texto) ? new JsonObject() : JsonNode.Parse(texto) as JsonObject;
                if (cuerpo == null) return Results.BadRequest("Se esperaba un objeto JSON");
            }
            catch (JsonException)
            {
                return Results.BadRequest("JSON inválido");
            }

            var peticion = new Peticion(contexto, almacen, cuerpo, nombre);
            object resultado;
            try
            {
                lock (almacen)
                {
                    resultado = manejador(peticion);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[apirest] error en " + nombre + ": " + ex);
                return Results.Problem("Error interno en " + nombre + ": " + ex.Message);
            }

            if (resultado is IResult directo)
                return directo;
            return Results.Text(JsonSerializer.Serialize(resultado, OpcionesJson), "application/json; charset=utf-8");
        }
    }
}
