// Sustituto del API web de la tienda (scripts PHP): navegar por la tienda — buscador de la portada, búsqueda de productos, productos por hashtag, enlace para compartir un producto y la región (grupo de sucursales) elegida.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J3 y J7–J11: endpoints.md §3.3, §3.4, §3.6, §3.15, §9.1.
    /// Las búsquedas sin resultado quedan en la tabla BusquedasSinResultados, una fila por tienda y texto:
    /// {EmpresaId, Texto, Fecha (última vez, "yyyy-MM-dd HH:mm:ss"), Cantidad (veces buscado)} — la lee J44.
    /// </summary>
    public static class Navegacion
    {
        /// <summary>
        /// §3.3: con ProductoCodigo, ese producto; si no, los que coinciden con el texto (código, nombre, genérico, código de
        /// barras o hashtags). Sin coincidencias: sugerencias de nombres parecidos (IsQuizasQuisisteBuscar) o lista vacía,
        /// y el texto se anota como búsqueda sin resultados.
        /// </summary>
        [Script("fenroza/buscadorDeProductosEnHome")]
        static object BuscadorDeProductosEnHome(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId"), grupoId = p.Entero("EmpresaGrupoId");
            string texto = p.Texto("Buscar").Trim();
            var fichas = Buscar(p, empresaId, grupoId, p.Texto("ProductoCodigo").Trim(), texto);

            var sugerencias = new JsonArray();
            if (fichas.Count == 0)
            {
                if (texto != "") AnotarSinResultados(p, empresaId, texto);
                foreach (var f in Parecidos(p, empresaId, grupoId, texto))
                {
                    var producto = Vistas.ProductoBuscado(p, f, grupoId);
                    sugerencias.Add(new JsonObject
                    {
                        ["Busqueda"] = f.Texto("Nombre"),
                        ["CodigoProducto"] = f.Texto("Codigo"),
                        ["Precio"] = producto.Decimal("Precio"),
                        ["Generico"] = f.Texto("Generico"),
                        ["IsHistorySugerido"] = false,
                        ["IsBusquedaSugerida"] = false,
                        ["IsHashtagSugerido"] = false,
                        ["IsCorrecionSugerida"] = true
                    });
                }
            }

            return new JsonObject
            {
                ["IsQuizasQuisisteBuscar"] = sugerencias.Count > 0,
                ["BusquedasSugeridas"] = sugerencias,
                ["RespuestaBuscadorDeProductos"] = Productos(p, fichas, grupoId)
            };
        }

        /// <summary>
        /// §3.4: ProductoCodigo = ese producto (enlace compartido); Generico = los productos con ese mismo genérico
        /// (similares); si no, Filtro como en el buscador de la portada, sin sugerencias.
        /// </summary>
        [Script("fenroza/buscarProductos")]
        static object BuscarProductos(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId"), grupoId = p.Entero("EmpresaGrupoId");
            string codigo = p.Texto("ProductoCodigo").Trim(), generico = p.Texto("Generico").Trim(), filtro = p.Texto("Filtro").Trim();
            List<JsonObject> fichas;
            if (codigo == "" && p.Tiene("Generico"))
                fichas = generico == "" ? new List<JsonObject>() : Vistas.ProductosVisibles(p, empresaId, grupoId)
                    .Where(f => Normalizar(f.Texto("Generico")) == Normalizar(generico)).ToList();
            else
            {
                fichas = Buscar(p, empresaId, grupoId, codigo, filtro);
                if (fichas.Count == 0 && codigo == "" && filtro != "") AnotarSinResultados(p, empresaId, filtro);
            }
            return Productos(p, fichas, grupoId);
        }

        /// <summary>
        /// §3.6: productos del hashtag (HashtagId, o HashtagNombre: entre los hashtags libres del producto), asignado
        /// o por su línea/sub-línea; SubLineaId ≠ 0 los reduce a esa sub-línea. Suma una vista al hashtag.
        /// </summary>
        [Script("fenroza/productosFiltradosPorHashtag")]
        static object ProductosFiltradosPorHashtag(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId"), subLineaId = p.Entero("SubLineaId");
            var hashtag = p.Tiene("HashtagId") ? p.Datos.Buscar("Hashtags", "Id", p.Entero("HashtagId")) : null;
            if (hashtag != null && (hashtag.Entero("EmpresaId") != empresaId || hashtag.Bool("IsEliminado"))) hashtag = null;
            if (hashtag != null) hashtag["ContViews"] = hashtag.Entero("ContViews") + 1;
            var filtro = hashtag ?? new JsonObject { ["EmpresaId"] = empresaId, ["Nombre"] = p.Texto("HashtagNombre").Trim() };

            var fichas = Vistas.ProductosVisibles(p, empresaId, 0)
                .Where(f => Vistas.FichaConHashtag(f, filtro) && (subLineaId == 0 || f.Entero("SubLineaId") == subLineaId))
                .OrderBy(f => f.Texto("Nombre")).ToList();
            return Productos(p, fichas, 0);
        }

        /// <summary>§9.1: el enlace que abre la app en ese producto de la tienda (acctionName=producto).</summary>
        [Script("dynamicLink/productoCompartir")]
        static object ProductoCompartir(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var empresa = p.Datos.Empresa(empresaId);
            var ficha = p.Datos.Filas("Fichas").FirstOrDefault(f => f.Entero("EmpresaId") == empresaId && f.Texto("Codigo") == p.Texto("Codigo") && f.Bool("IsActivo"));
            if (!Vistas.EmpresaVisible(p, empresa) || ficha == null)
                return Respuesta.Error("El producto no está disponible para compartir.");

            var respuesta = Respuesta.Exito();
            respuesta["Uri"] = Vistas.EnlaceProfundo(p, "producto", empresaId, ficha.Texto("Codigo"));
            respuesta["Title"] = ficha.Texto("Nombre");
            respuesta["Subject"] = ficha.Texto("Nombre") + " en " + empresa.Texto("Nombre");
            respuesta["Text"] = "Mira " + ficha.Texto("Nombre") + " en la tienda online de " + empresa.Texto("Nombre");
            return respuesta;
        }

        /// <summary>
        /// §3.15: el último grupo de sucursales elegido en la tienda, por cliente (o, para un invitado, por instalación
        /// de la app: InformacionClienteApi.App.AppInstallId). Sin EmpresaGrupoId lo lee (entero desnudo, 0 = ninguno);
        /// con él lo guarda (0 = todos).
        /// </summary>
        [Script("fenroza/obtenerOrActualizarUltimoEmpresaGrupoSeleccionado")]
        static object UltimoEmpresaGrupoSeleccionado(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            string instalacion = p.InformacionClienteApi.Objeto("App").Texto("AppInstallId");
            var fila = p.Datos.Filas("UltimosGruposSeleccionados").FirstOrDefault(f => f.Entero("EmpresaId") == empresaId
                && (p.Cliente != null ? f.Entero("ClienteId") == p.ClienteId : f.Entero("ClienteId") == 0 && f.Texto("AppInstallId") == instalacion));
            if (!p.Tiene("EmpresaGrupoId"))
                return fila == null ? 0 : fila.Entero("EmpresaGrupoId");

            int grupoId = p.Entero("EmpresaGrupoId");
            var grupo = p.Datos.Buscar("EmpresaGrupos", "Id", grupoId);
            if (grupoId != 0 && (grupo == null || grupo.Entero("EmpresaId") != empresaId))
                return Respuesta.Error("El grupo de sucursales no pertenece a la tienda.");
            if (p.Cliente == null && instalacion == "")
                return Respuesta.Error("No se pudo identificar el dispositivo.");
            fila ??= p.Datos.Agregar("UltimosGruposSeleccionados", new JsonObject
            {
                ["EmpresaId"] = empresaId,
                ["ClienteId"] = p.ClienteId,
                ["AppInstallId"] = p.Cliente == null ? instalacion : ""
            });
            fila["EmpresaGrupoId"] = grupoId;
            return Respuesta.Exito("", grupoId);
        }

        // ---------------------------------------------------------------- ayudantes

        /// <summary>Con código: ese producto; si no, los que tienen todas las palabras del texto en sus campos.</summary>
        static List<JsonObject> Buscar(Peticion p, int empresaId, int grupoId, string codigo, string texto)
        {
            var visibles = Vistas.ProductosVisibles(p, empresaId, grupoId);
            if (codigo != "")
                return visibles.Where(f => string.Equals(f.Texto("Codigo"), codigo, StringComparison.OrdinalIgnoreCase)).ToList();
            var palabras = Palabras(texto);
            if (palabras.Count == 0) return new List<JsonObject>();
            return visibles.Where(f =>
            {
                string campos = Normalizar(string.Join(" ", new[] { f.Texto("Codigo"), f.Texto("Nombre"), f.Texto("Generico"), f.Texto("Codbarra") }
                    .Concat(f.Textos("NombresDeHashtag")).Append(p.Datos.Buscar("Hashtags", "Id", f.Entero("HashtagDePortadaId")).Texto("Nombre"))));
                return palabras.All(campos.Contains);
            }).OrderBy(f => f.Texto("Nombre")).ToList();
        }

        /// <summary>
        /// Productos cuyo nombre o genérico tiene, por cada palabra buscada (de 3 letras o más), una palabra a poca
        /// distancia de edición (1 hasta 5 letras, 2 hasta 8, 3 más), los más parecidos primero; a lo sumo 5.
        /// </summary>
        static List<JsonObject> Parecidos(Peticion p, int empresaId, int grupoId, string texto)
        {
            var palabras = Palabras(texto).Where(w => w.Length >= 3).ToList();
            if (palabras.Count == 0) return new List<JsonObject>();
            var lista = new List<(JsonObject Ficha, int Distancia)>();
            foreach (var f in Vistas.ProductosVisibles(p, empresaId, grupoId))
            {
                var suyas = Palabras(f.Texto("Nombre") + " " + f.Texto("Generico"));
                int total = 0;
                bool parecido = palabras.All(w =>
                {
                    int d = suyas.Select(s => Distancia(w, s)).DefaultIfEmpty(int.MaxValue).Min();
                    total += d;
                    return d <= (w.Length <= 5 ? 1 : w.Length <= 8 ? 2 : 3);
                });
                if (parecido) lista.Add((f, total));
            }
            return lista.OrderBy(x => x.Distancia).ThenBy(x => x.Ficha.Texto("Nombre")).Take(5).Select(x => x.Ficha).ToList();
        }

        static void AnotarSinResultados(Peticion p, int empresaId, string texto)
        {
            var fila = p.Datos.Filas("BusquedasSinResultados")
                .FirstOrDefault(f => f.Entero("EmpresaId") == empresaId && Normalizar(f.Texto("Texto")) == Normalizar(texto));
            fila ??= p.Datos.Agregar("BusquedasSinResultados", new JsonObject { ["EmpresaId"] = empresaId, ["Texto"] = texto, ["Cantidad"] = 0 });
            fila["Fecha"] = Almacen.Ahora();
            fila["Cantidad"] = fila.Entero("Cantidad") + 1;
        }

        /// <summary>RespuestaBuscadorDeProductos (§14) con las fotos como URL absoluta (directorios vacíos).</summary>
        static JsonObject Productos(Peticion p, List<JsonObject> fichas, int grupoId)
        {
            var respuesta = Respuesta.Exito();
            respuesta["DirectorioFotosProductos"] = "";
            respuesta["DirectorioFotosSucursales"] = "";
            respuesta["Productos"] = new JsonArray(fichas.Select(f => (JsonNode)Vistas.ProductoBuscado(p, f, grupoId)).ToArray());
            return respuesta;
        }

        /// <summary>Minúsculas y sin acentos: "Acetaminofén" → "acetaminofen".</summary>
        static string Normalizar(string texto)
        {
            var sb = new StringBuilder();
            foreach (char c in (texto ?? "").Trim().ToLowerInvariant().Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(c);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        static List<string> Palabras(string texto) =>
            Normalizar(texto).Split(new[] { ' ', ',', '.', '+', '-', '(', ')', '#' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>Distancia de Levenshtein.</summary>
        static int Distancia(string a, string b)
        {
            var fila = Enumerable.Range(0, b.Length + 1).ToArray();
            for (int i = 1; i <= a.Length; i++)
            {
                int anterior = fila[0];
                fila[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    int actual = fila[j];
                    fila[j] = Math.Min(Math.Min(fila[j] + 1, fila[j - 1] + 1), anterior + (a[i - 1] == b[j - 1] ? 0 : 1));
                    anterior = actual;
                }
            }
            return fila[b.Length];
        }
    }
}
