// Sustituto del API web de la tienda (scripts PHP): la consola de administración — líneas, fichas, inventario, foto, hashtags y destacados de los productos.
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J34–J39: endpoints.md §7.1–§7.6, §7.8–§7.12. Cada script exige el permiso de su opción de la consola
    /// (§11) en la EmpresaId recibida, y trabaja sobre las tablas Lineas, SubLineas, Fichas e InventarioProductos de la
    /// semilla, así lo guardado se ve en la tienda (Vistas.ProductoBuscado).
    /// </summary>
    public static class Consola
    {
        // ---------------------------------------------------------------- líneas y sub-líneas (permiso 15)

        /// <summary>§7.5: crea (Id 0) o modifica una línea de la empresa.</summary>
        [Script("console/guardarLinea")]
        static object GuardarLinea(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.LineasYSubLineas);
            if (error != null) return error;
            var linea = p.Objeto("Linea");
            if (linea == null || linea.Texto("Nombre").Trim() == "") return Respuesta.Error("Indique el nombre de la línea.");

            var fila = Fila(p, "Lineas", linea.Entero("Id"), f => f.Entero("EmpresaId") == empresaId);
            if (fila == null) return Respuesta.Error("La línea no existe en esta empresa.");
            fila["EmpresaId"] = empresaId;
            fila["Codigo"] = linea.Texto("Codigo").Trim();
            fila["Nombre"] = linea.Texto("Nombre").Trim();
            fila["IsActiva"] = linea.Bool("IsActiva");
            return Respuesta.Exito("La línea fue guardada.", fila.Entero("Id"));
        }

        /// <summary>§7.6: crea (Id 0) o modifica una sub-línea de una línea de la empresa.</summary>
        [Script("console/guardarSubLinea")]
        static object GuardarSubLinea(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.LineasYSubLineas);
            if (error != null) return error;
            var linea = p.Datos.Buscar("Lineas", "Id", p.Entero("LineaId"));
            if (linea == null || linea.Entero("EmpresaId") != empresaId) return Respuesta.Error("La línea no existe en esta empresa.");
            var subLinea = p.Objeto("SubLinea");
            if (subLinea == null || subLinea.Texto("Nombre").Trim() == "") return Respuesta.Error("Indique el nombre de la sub-línea.");

            var fila = Fila(p, "SubLineas", subLinea.Entero("Id"), f => f.Entero("LineaId") == linea.Entero("Id"));
            if (fila == null) return Respuesta.Error("La sub-línea no existe en esta línea.");
            fila["LineaId"] = linea.Entero("Id");
            fila["Codigo"] = subLinea.Texto("Codigo").Trim();
            fila["Nombre"] = subLinea.Texto("Nombre").Trim();
            fila["IsActiva"] = subLinea.Bool("IsActiva");
            return Respuesta.Exito("La sub-línea fue guardada.", fila.Entero("Id"));
        }

        // ---------------------------------------------------------------- fichas (permiso 13; 14 para elegir una en el inventario)

        /// <summary>§7.1: fichas de la empresa por línea, sub-línea (0 = todas) y texto (código, nombre, genérico o código de barras).</summary>
        [Script("console/buscarFichas")]
        static object BuscarFichas(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.TienePermiso(empresaId, Permiso.InventarioDeProductos) ? null : p.SinPermiso(empresaId, Permiso.FichasDeProductos);
            if (error != null) return error;
            int lineaId = p.Entero("LineaId"), subLineaId = p.Entero("SubLineaId");
            string filtro = p.Texto("FiltroBuscador").Trim();
            var lista = new JsonArray();
            foreach (var f in p.Datos.Filas("Fichas").Where(f => f.Entero("EmpresaId") == empresaId).OrderBy(f => f.Texto("Codigo")))
            {
                if (lineaId != 0 && f.Entero("LineaId") != lineaId) continue;
                if (subLineaId != 0 && f.Entero("SubLineaId") != subLineaId) continue;
                if (!Coincide(f, filtro)) continue;
                lista.Add(Ficha(p, f));
            }
            return lista;
        }

        /// <summary>
        /// §7.2: crea (Id 0) o modifica una ficha (Codigo único en la empresa). Fotos en el orden recibido: IsEliminar la
        /// quita, FotoBinario guarda una nueva (o reemplaza la actual), si no se queda NameFotoActual. La primera es la principal.
        /// </summary>
        [Script("console/guardarFicha")]
        static object GuardarFicha(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.FichasDeProductos);
            if (error != null) return error;
            var ficha = p.Objeto("Ficha");
            if (ficha == null || ficha.Texto("Codigo").Trim() == "" || ficha.Texto("Nombre").Trim() == "")
                return Respuesta.Error("Indique el código y el nombre de la ficha.");
            string codigo = ficha.Texto("Codigo").Trim();
            if (p.Datos.Filas("Fichas").Any(f => f.Entero("EmpresaId") == empresaId && f.Texto("Codigo") == codigo && f.Entero("Id") != ficha.Entero("Id")))
                return Respuesta.Error("Ya existe otra ficha con el código " + codigo + ".");
            var linea = p.Datos.Buscar("Lineas", "Id", ficha.Entero("LineaId"));
            if (linea == null || linea.Entero("EmpresaId") != empresaId) return Respuesta.Error("Seleccione la línea de la ficha.");
            var subLinea = p.Datos.Buscar("SubLineas", "Id", ficha.Entero("SubLineaId"));
            if (subLinea == null || subLinea.Entero("LineaId") != linea.Entero("Id")) return Respuesta.Error("Seleccione la sub-línea de la ficha.");

            var fila = Fila(p, "Fichas", ficha.Entero("Id"), f => f.Entero("EmpresaId") == empresaId);
            if (fila == null) return Respuesta.Error("La ficha no existe en esta empresa.");
            if (!fila.ContainsKey("NombresDeHashtag"))
            {
                fila["HashtagDePortadaId"] = 0;
                fila["NombresDeHashtag"] = new JsonArray();
                fila["IsProductoDestacado"] = false;
                fila["DestacadoColor"] = "";
                fila["TipoIvaPorcentaje"] = 0;
            }
            fila["EmpresaId"] = empresaId;
            fila["Codigo"] = codigo;
            fila["LineaId"] = linea.Entero("Id");
            fila["SubLineaId"] = subLinea.Entero("Id");
            foreach (string campo in new[] { "Nombre", "Descripcion", "Generico", "Codbarra", "Requisitos" })
                fila[campo] = ficha.Texto(campo).Trim();
            fila["IsActivo"] = ficha.Bool("IsActivo");

            var fotos = new JsonArray();
            foreach (var foto in ficha.Lista("FotosDeLaFicha").OfType<JsonObject>())
            {
                if (foto.Bool("IsEliminar")) continue;
                string ruta = Fotos.Guardar(p.Datos, foto.Texto("FotoBinario"), "productos") ?? foto.Texto("NameFotoActual");
                if (ruta != "") fotos.Add(ruta);
            }
            fila["Fotos"] = fotos;
            return Respuesta.Exito("La ficha fue guardada.", fila.Entero("Id"));
        }

        /// <summary>Sin filtro, o el código, nombre, genérico o código de barras de la ficha lo contiene.</summary>
        static bool Coincide(JsonObject ficha, string filtro) =>
            filtro == "" || new[] { "Codigo", "Nombre", "Generico", "Codbarra" }.Any(c => ficha.Texto(c).Contains(filtro, StringComparison.OrdinalIgnoreCase));

        /// <summary>El modelo Ficha (§7.1) de una fila: NameFotoActual es la ruta guardada, SourceFoto su URL.</summary>
        static JsonObject Ficha(Peticion p, JsonObject f)
        {
            var fotos = new JsonArray();
            foreach (string ruta in f.Textos("Fotos").Where(r => r != ""))
                fotos.Add(new JsonObject { ["NameFotoActual"] = ruta, ["SourceFoto"] = p.Url(ruta), ["IsEliminar"] = false, ["FotoBinario"] = null });
            return new JsonObject
            {
                ["Id"] = f.Entero("Id"),
                ["EmpresaId"] = f.Entero("EmpresaId"),
                ["Codigo"] = f.Texto("Codigo"),
                ["LineaId"] = f.Entero("LineaId"),
                ["LineaNombre"] = p.Datos.Buscar("Lineas", "Id", f.Entero("LineaId")).Texto("Nombre"),
                ["SubLineaId"] = f.Entero("SubLineaId"),
                ["SubLineaNombre"] = p.Datos.Buscar("SubLineas", "Id", f.Entero("SubLineaId")).Texto("Nombre"),
                ["Nombre"] = f.Texto("Nombre"),
                ["Descripcion"] = f.Texto("Descripcion"),
                ["Generico"] = f.Texto("Generico"),
                ["Codbarra"] = f.Texto("Codbarra"),
                ["Requisitos"] = f.Texto("Requisitos"),
                ["IsActivo"] = f.Bool("IsActivo"),
                ["SourceFoto"] = fotos.Count > 0 ? fotos[0]["SourceFoto"].Texto() : "",
                ["FotoBinario"] = null,
                ["FotosDeLaFicha"] = fotos
            };
        }

        // ---------------------------------------------------------------- inventario (permiso 14)

        /// <summary>§7.3: filas de inventario de las fichas de la empresa, por sucursal, línea, sub-línea (0 = todas) y texto.</summary>
        [Script("console/buscarInventarioDeProductos")]
        static object BuscarInventarioDeProductos(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.InventarioDeProductos);
            if (error != null) return error;
            int sucursalId = p.Entero("SucursalId"), lineaId = p.Entero("LineaId"), subLineaId = p.Entero("SubLineaId");
            string filtro = p.Texto("FiltroBuscador").Trim();
            var lista = new JsonArray();
            foreach (var inv in p.Datos.Filas("InventarioProductos"))
            {
                var ficha = p.Datos.Buscar("Fichas", "Id", inv.Entero("ProductoId"));
                if (ficha == null || ficha.Entero("EmpresaId") != empresaId) continue;
                if (sucursalId != 0 && inv.Entero("SucursalId") != sucursalId) continue;
                if (lineaId != 0 && ficha.Entero("LineaId") != lineaId) continue;
                if (subLineaId != 0 && ficha.Entero("SubLineaId") != subLineaId) continue;
                if (!Coincide(ficha, filtro)) continue;
                lista.Add(Inventario(p, inv, ficha));
            }
            return lista;
        }

        /// <summary>§7.4: crea o modifica la fila (ProductoId, SucursalId) del inventario.</summary>
        [Script("console/guardarInventarioProducto")]
        static object GuardarInventarioProducto(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.InventarioDeProductos);
            if (error != null) return error;
            var inv = p.Objeto("InventarioProducto");
            var ficha = p.Datos.Buscar("Fichas", "Id", inv.Entero("ProductoId"));
            if (ficha == null || ficha.Entero("EmpresaId") != empresaId) return Respuesta.Error("Seleccione el producto.");
            var sucursal = p.Datos.Buscar("Sucursales", "SucursalId", inv.Entero("SucursalId"));
            if (sucursal == null || sucursal.Entero("EmpresaId") != empresaId) return Respuesta.Error("Seleccione la sucursal.");

            var fila = p.Datos.Filas("InventarioProductos").FirstOrDefault(f => f.Entero("ProductoId") == ficha.Entero("Id") && f.Entero("SucursalId") == sucursal.Entero("SucursalId"))
                       ?? p.Datos.Agregar("InventarioProductos", new JsonObject { ["Id"] = p.Datos.NuevoId("InventarioProductos", "Id") });
            fila["ProductoId"] = ficha.Entero("Id");
            fila["SucursalId"] = sucursal.Entero("SucursalId");
            foreach (string campo in new[] { "Stock", "Costo", "Precio", "PromedioDeVentaDiario" })
                fila[campo] = inv.Decimal(campo);
            foreach (string campo in new[] { "IsExento", "IsActivo", "IsEstablecerPrecioTipoMonedaEmpresa" })
                fila[campo] = inv.Bool(campo);
            fila["EstablecerPrecioTipoMonedaId"] = inv.Entero("EstablecerPrecioTipoMonedaId");
            return Respuesta.Exito("El inventario fue guardado.", fila.Entero("Id"));
        }

        /// <summary>El modelo InventarioProducto (§7.3) de una fila y su ficha.</summary>
        static JsonObject Inventario(Peticion p, JsonObject inv, JsonObject ficha)
        {
            var moneda = p.Datos.Buscar("TiposDeMonedas", "Id", inv.Entero("EstablecerPrecioTipoMonedaId"));
            return new JsonObject
            {
                ["Id"] = inv.Entero("Id"),
                ["ProductoId"] = ficha.Entero("Id"),
                ["Codigo"] = ficha.Texto("Codigo"),
                ["Nombre"] = ficha.Texto("Nombre"),
                ["SourceFoto"] = p.Url(ficha.Textos("Fotos").FirstOrDefault()),
                ["SucursalId"] = inv.Entero("SucursalId"),
                ["SucursalNombre"] = p.Datos.Buscar("Sucursales", "SucursalId", inv.Entero("SucursalId")).Texto("NombreComercial"),
                ["LineaNombre"] = p.Datos.Buscar("Lineas", "Id", ficha.Entero("LineaId")).Texto("Nombre"),
                ["SubLineaNombre"] = p.Datos.Buscar("SubLineas", "Id", ficha.Entero("SubLineaId")).Texto("Nombre"),
                ["IsExento"] = inv.Bool("IsExento"),
                ["IsActivo"] = inv.Bool("IsActivo"),
                ["Stock"] = inv.Decimal("Stock"),
                ["Costo"] = inv.Decimal("Costo"),
                ["Precio"] = inv.Decimal("Precio"),
                ["IsEstablecerPrecioTipoMonedaEmpresa"] = inv.Bool("IsEstablecerPrecioTipoMonedaEmpresa"),
                ["EstablecerPrecioTipoMonedaId"] = inv.Entero("EstablecerPrecioTipoMonedaId"),
                ["TipoMonedaPrecioNombre"] = moneda.Texto("Nombre"),
                ["PromedioDeVentaDiario"] = inv.Decimal("PromedioDeVentaDiario")
            };
        }

        // ---------------------------------------------------------------- un producto desde su tarjeta (permisos 3, 2 y 8)

        /// <summary>§7.10: la foto recibida pasa a ser la principal del producto (reemplaza la primera).</summary>
        [Script("console/guardarFotoDelProducto")]
        static object GuardarFotoDelProducto(Peticion p)
        {
            var (ficha, error) = Producto(p, Permiso.FotosDeProductos);
            if (error != null) return error;
            string ruta = Fotos.Guardar(p.Datos, p.Texto("Imagen"), "productos");
            if (ruta == null) return Respuesta.Error("Seleccione una foto.");
            var fotos = ficha.Textos("Fotos").Where(f => f != "").ToList();
            if (fotos.Count > 0) fotos[0] = ruta; else fotos.Add(ruta);
            PonerFotos(ficha, fotos);
            return Respuesta.Exito("La foto del producto fue guardada.", ficha.Entero("Id"));
        }

        /// <summary>§7.11: quita la foto principal del producto.</summary>
        [Script("console/eliminarFotoDelProducto")]
        static object EliminarFotoDelProducto(Peticion p)
        {
            var (ficha, error) = Producto(p, Permiso.FotosDeProductos);
            if (error != null) return error;
            PonerFotos(ficha, ficha.Textos("Fotos").Where(f => f != "").Skip(1));
            return Respuesta.Exito("La foto del producto fue eliminada.", ficha.Entero("Id"));
        }

        static void PonerFotos(JsonObject ficha, IEnumerable<string> fotos)
        {
            var lista = new JsonArray();
            foreach (string f in fotos) lista.Add(f);
            ficha["Fotos"] = lista;
        }

        /// <summary>§7.12: el hashtag de portada del producto (0 = ninguno) y sus hashtags libres ("#rojo #verano").</summary>
        [Script("console/guardarHashtagDelProducto")]
        static object GuardarHashtagDelProducto(Peticion p)
        {
            var (ficha, error) = Producto(p, Permiso.Hashtag);
            if (error != null) return error;
            int hashtagId = p.Entero("HashtagId");
            var hashtag = p.Datos.Buscar("Hashtags", "Id", hashtagId);
            if (hashtagId != 0 && (hashtag == null || hashtag.Entero("EmpresaId") != ficha.Entero("EmpresaId") || hashtag.Bool("IsEliminado")))
                return Respuesta.Error("El hashtag seleccionado no existe.");
            var nombres = new JsonArray();
            foreach (string n in p.Texto("NombresDeHashtag").Split('#').Select(n => n.Trim()).Where(n => n != "").Distinct())
                nombres.Add(n);
            ficha["HashtagDePortadaId"] = hashtagId;
            ficha["NombresDeHashtag"] = nombres;
            return Respuesta.Exito("Los hashtags del producto fueron guardados.", ficha.Entero("Id"));
        }

        /// <summary>§7.8: el producto pasa a los destacados de la portada.</summary>
        [Script("console/agregarProductoDestacado")]
        static object AgregarProductoDestacado(Peticion p) => Destacar(p, true, "El producto fue agregado a los productos destacados.");

        /// <summary>§7.9: el producto sale de los destacados de la portada.</summary>
        [Script("console/quitarProductoDestacado")]
        static object QuitarProductoDestacado(Peticion p) => Destacar(p, false, "El producto fue quitado de los productos destacados.");

        static object Destacar(Peticion p, bool destacado, string mensaje)
        {
            var (ficha, error) = Producto(p, Permiso.ProductosDestacados);
            if (error != null) return error;
            ficha["IsProductoDestacado"] = destacado;
            return Respuesta.Exito(mensaje, ficha.Entero("Id"));
        }

        /// <summary>La ficha del Codigo recibido en la EmpresaId recibida, si quien llama tiene el permiso.</summary>
        static (JsonObject, JsonObject) Producto(Peticion p, int permiso)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, permiso);
            if (error != null) return (null, error);
            var ficha = p.Datos.Filas("Fichas").FirstOrDefault(f => f.Entero("EmpresaId") == empresaId && f.Texto("Codigo") == p.Texto("Codigo"));
            return ficha == null ? (null, Respuesta.Error("El producto no existe en esta empresa.")) : (ficha, null);
        }

        /// <summary>La fila del Id (nueva si Id es 0) si cumple la condición; null si no existe o no la cumple.</summary>
        static JsonObject Fila(Peticion p, string tabla, int id, Func<JsonObject, bool> condicion)
        {
            if (id == 0) return p.Datos.Agregar(tabla, new JsonObject { ["Id"] = p.Datos.NuevoId(tabla, "Id") });
            var fila = p.Datos.Buscar(tabla, "Id", id);
            return fila != null && condicion(fila) ? fila : null;
        }
    }
}
