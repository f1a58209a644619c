// Sustituto del API web de la tienda (scripts PHP): el carrito de compra enviado como pedidos, los pedidos del comprador y los del vendedor con sus estados.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J14–J16: endpoints.md §4.1–§4.3, §5.1–§5.3.
    /// Tabla ClienteCompras: un pedido por sucursal {ClienteCompraId, NumeroDeCompra, FechaDeRegistro, EmpresaId, ClienteId,
    /// SucursalId, SucursalNombre, Estado, Comprador (DatosDelComprador), Productos [{Codigo, Nombre, Precio, Cantidad}]}.
    /// Tabla DatosDelComprador: los últimos datos que el cliente pidió guardar (IsGuardarDatos), con su ClienteId.
    /// Estados (§5.3): PorAprobar → PorSerDespachado (aprobado: el pago es al entregar, la app no tiene cómo informar un
    /// pago) → Despachado → Entregado; PorAprobar → Rechazado. "Dar por entregado" vale desde PorSerDespachado o Despachado.
    /// </summary>
    public static class Pedidos
    {
        const string PorAprobar = "PorAprobar", PorSerDespachado = "PorSerDespachado", Despachado = "Despachado",
            Entregado = "Entregado", Rechazado = "Rechazado";

        /// <summary>§4.1: los datos guardados del comprador o, si no hay, los de su registro; null para un invitado.</summary>
        [Script("fenroza/consultarDatosDelComprador")]
        static object ConsultarDatosDelComprador(Peticion p)
        {
            var cliente = p.Cliente;
            if (cliente == null) return null;
            var guardados = p.Datos.Filas("DatosDelComprador").FirstOrDefault(d => d.Entero("ClienteId") == p.ClienteId);
            if (guardados != null)
            {
                var copia = (JsonObject)guardados.DeepClone();
                copia.Remove("ClienteId");
                return copia;
            }
            return new JsonObject
            {
                ["TipoPersonaId"] = cliente.Entero("TipoPersonaId"),
                ["Identificacion"] = cliente.Texto("Identificacion"),
                ["NombreOrRazonSocial"] = cliente.Texto("NombreOrRazonSocial"),
                ["DireccionFiscal"] = cliente.Texto("DireccionFiscal"),
                ["DireccionDeEnvio"] = cliente.Texto("DireccionDeEnvioPredeterminada"),
                ["PuntoDeReferencia"] = "",
                ["Observacion"] = "",
                ["TipoGeneroId"] = cliente.Entero("GeneroId"),
                ["Telefono"] = cliente.Texto("Telefono"),
                ["Email"] = cliente.Texto("Email"),
                ["Latitud"] = "",
                ["Longitud"] = "",
                ["IsGuardarDatos"] = true
            };
        }

        /// <summary>
        /// §4.2: la parte de una tienda del carrito. Solo un cliente con sesión (un invitado recibe un mensaje y no se guarda
        /// nada). Valida tienda, sucursales y productos (activos y vendidos en esa sucursal), toma los precios del servidor,
        /// exige el monto mínimo de la tienda y guarda un pedido por sucursal, "por aprobar". Responde el WhatsApp de la
        /// tienda y el texto del pedido.
        /// </summary>
        [Script("fenroza/enviarCarritoDeCompra")]
        static object EnviarCarritoDeCompra(Peticion p)
        {
            if (p.Cliente == null)
                return Respuesta.Error("Para enviar su pedido debe ingresar con su cuenta. Ingrese o regístrese desde el menú Usuario.");
            var carrito = p.Objeto("CarritoDeCompra");
            var comprador = p.Objeto("DatosDelComprador");
            if (carrito == null || comprador == null)
                return Respuesta.Error("Faltan los datos del pedido o del comprador.");
            int empresaId = carrito.Entero("EmpresaId");
            var empresa = p.Datos.Empresa(empresaId);
            if (!Vistas.EmpresaVisible(p, empresa))
                return Respuesta.Error("La tienda de este pedido no está disponible.");
            foreach (var (campo, mensaje) in new[] { ("Identificacion", "Indique su número de identificación"),
                ("NombreOrRazonSocial", "Indique su nombre o razón social"), ("DireccionDeEnvio", "Indique la dirección de envío de su pedido"),
                ("Telefono", "Indique un número de teléfono para poderlo contactar") })
                if (comprador.Texto(campo).Trim() == "") return Respuesta.Error(mensaje);

            // Cada sucursal con sus renglones al precio del servidor.
            var partes = new List<(JsonObject Sucursal, JsonArray Productos, decimal Total)>();
            foreach (var s in carrito.Lista("Sucursales").OfType<JsonObject>())
            {
                var sucursal = p.Datos.Buscar("Sucursales", "SucursalId", s.Entero("SucursalId"));
                if (sucursal == null || sucursal.Entero("EmpresaId") != empresaId || !sucursal.Bool("IsActiva"))
                    return Respuesta.Error("La sucursal " + s.Texto("SucursalNombre") + " no está disponible.");
                var productos = new JsonArray();
                decimal total = 0;
                foreach (var renglon in s.Lista("Productos").OfType<JsonObject>())
                {
                    var ficha = p.Datos.Filas("Fichas").FirstOrDefault(f => f.Entero("EmpresaId") == empresaId && f.Texto("Codigo") == renglon.Texto("Codigo"));
                    var inventario = ficha == null || !ficha.Bool("IsActivo") ? default
                        : Vistas.InventarioVisible(p, ficha, 0).FirstOrDefault(x => x.Sucursal.Entero("SucursalId") == sucursal.Entero("SucursalId"));
                    if (inventario.Inventario == null)
                        return Respuesta.Error(renglon.Texto("Nombre") + " no se vende en " + sucursal.Texto("NombreComercial") + ".");
                    decimal cantidad = renglon.Decimal("Cantidad");
                    if (cantidad <= 0) continue;
                    decimal precio = Vistas.PrecioMostrado(empresa, inventario.Inventario);
                    total += cantidad * precio;
                    productos.Add(new JsonObject { ["EmpresaId"] = empresaId, ["Codigo"] = ficha.Texto("Codigo"), ["Nombre"] = ficha.Texto("Nombre"), ["Precio"] = precio, ["Cantidad"] = cantidad });
                }
                if (productos.Count > 0) partes.Add((sucursal, productos, total));
            }
            if (partes.Count == 0)
                return Respuesta.Error("Su pedido no tiene productos.");
            decimal minimo = empresa.Decimal("MontoMinimoFacturadoCarritoDeCompra");
            if (minimo > 0 && partes.Sum(x => x.Total) < minimo)
                return Respuesta.Error("Su pedido no cumple el monto mínimo de la compra (" + Moneda(p, empresa) + " " + minimo.ToString("N2", CultureInfo.InvariantCulture) + ").");

            var datos = new JsonObject();
            foreach (string campo in new[] { "TipoPersonaId", "TipoGeneroId" }) datos[campo] = comprador.Entero(campo);
            foreach (string campo in new[] { "Identificacion", "NombreOrRazonSocial", "DireccionFiscal", "DireccionDeEnvio", "PuntoDeReferencia", "Observacion", "Telefono", "Email", "Latitud", "Longitud" })
                datos[campo] = comprador.Texto(campo).Trim();
            datos["IsGuardarDatos"] = comprador.Bool("IsGuardarDatos");
            if (comprador.Bool("IsGuardarDatos"))
            {
                var anterior = p.Datos.Filas("DatosDelComprador").FirstOrDefault(d => d.Entero("ClienteId") == p.ClienteId);
                if (anterior != null) p.Datos.Quitar("DatosDelComprador", anterior);
                var guardar = (JsonObject)datos.DeepClone();
                guardar["ClienteId"] = p.ClienteId;
                p.Datos.Agregar("DatosDelComprador", guardar);
            }

            var numeros = new List<string>();
            var texto = new StringBuilder("Hola " + empresa.Texto("Nombre") + ", le envío mi pedido desde la app.\n");
            int primero = 0;
            foreach (var (sucursal, productos, total) in partes)
            {
                int id = p.Datos.NuevoId("ClienteCompras", "ClienteCompraId");
                if (primero == 0) primero = id;
                string numero = id.ToString("000000");
                numeros.Add("#" + numero);
                p.Datos.Agregar("ClienteCompras", new JsonObject
                {
                    ["ClienteCompraId"] = id,
                    ["NumeroDeCompra"] = numero,
                    ["FechaDeRegistro"] = Almacen.Ahora(),
                    ["EmpresaId"] = empresaId,
                    ["ClienteId"] = p.ClienteId,
                    ["SucursalId"] = sucursal.Entero("SucursalId"),
                    ["SucursalNombre"] = sucursal.Texto("NombreComercial"),
                    ["Estado"] = PorAprobar,
                    ["Comprador"] = datos.DeepClone(),
                    ["Productos"] = productos
                });
                texto.Append("\nPedido #" + numero + " — " + sucursal.Texto("NombreComercial") + "\n");
                foreach (var renglon in productos.OfType<JsonObject>())
                    texto.Append("• " + renglon.Decimal("Cantidad").ToString("0.##", CultureInfo.InvariantCulture) + " x " + renglon.Texto("Nombre")
                        + " (" + Moneda(p, empresa) + " " + renglon.Decimal("Precio").ToString("N2", CultureInfo.InvariantCulture) + ")\n");
                texto.Append("Sub-total: " + Moneda(p, empresa) + " " + total.ToString("N2", CultureInfo.InvariantCulture) + "\n");
            }
            texto.Append("\nTotal: " + Moneda(p, empresa) + " " + partes.Sum(x => x.Total).ToString("N2", CultureInfo.InvariantCulture));
            texto.Append("\nCliente: " + datos.Texto("NombreOrRazonSocial") + " (" + datos.Texto("Identificacion") + "), tel. " + datos.Texto("Telefono"));
            texto.Append("\nEnvío: " + datos.Texto("DireccionDeEnvio"));

            var respuesta = Respuesta.Exito((numeros.Count == 1 ? "Su pedido " + numeros[0] + " fue enviado" : "Sus pedidos " + string.Join(", ", numeros) + " fueron enviados")
                + " a " + empresa.Texto("Nombre") + " y está en espera por aprobación.", primero);
            respuesta["NumeroWhatsApp"] = empresa.Texto("NumeroWhatsApp");
            respuesta["MensajeWhatsApp"] = texto.ToString();
            return respuesta;
        }

        /// <summary>§4.3: los pedidos del cliente del token, en todas las tiendas, del más nuevo al más viejo.</summary>
        [Script("fenroza/clientePedidosEnviados")]
        static object ClientePedidosEnviados(Peticion p)
        {
            if (p.Cliente == null) return new JsonArray();
            return Lista(p, p.Datos.Filas("ClienteCompras").Where(c => c.Entero("ClienteId") == p.ClienteId));
        }

        /// <summary>§5.1: los pedidos de la tienda, para quien tiene el permiso 4 en ella; si no, una lista vacía.</summary>
        [Script("fenroza/vendedorPedidosRecibidos")]
        static object VendedorPedidosRecibidos(Peticion p)
        {
            int empresaId = p.Entero("EmpresaId");
            if (!p.TienePermiso(empresaId, Permiso.PedidosRecibidos)) return new JsonArray();
            return Lista(p, p.Datos.Filas("ClienteCompras").Where(c => c.Entero("EmpresaId") == empresaId));
        }

        [Script("fenroza/vendedorDarPedidoPorAprobado")]
        static object VendedorDarPedidoPorAprobado(Peticion p) =>
            Mover(p, new[] { PorAprobar }, PorSerDespachado, "aprobado");

        [Script("fenroza/vendedorDarPedidoPorRechazado")]
        static object VendedorDarPedidoPorRechazado(Peticion p) =>
            Mover(p, new[] { PorAprobar }, Rechazado, "rechazado");

        [Script("fenroza/vendedorDarPedidoPorDespachado")]
        static object VendedorDarPedidoPorDespachado(Peticion p) =>
            Mover(p, new[] { PorSerDespachado }, Despachado, "despachado");

        [Script("fenroza/vendedorDarPedidoPorRecibido")]
        static object VendedorDarPedidoPorRecibido(Peticion p) =>
            Mover(p, new[] { PorSerDespachado, Despachado }, Entregado, "entregado al cliente");

        /// <summary>§5.2: un pedido de la tienda (permiso 4) pasa al nuevo estado si está en uno de los de partida.</summary>
        static object Mover(Peticion p, string[] desde, string hacia, string palabra)
        {
            int empresaId = p.Entero("EmpresaId");
            var error = p.SinPermiso(empresaId, Permiso.PedidosRecibidos);
            if (error != null) return error;
            var compra = p.Datos.Buscar("ClienteCompras", "ClienteCompraId", p.Entero("ClienteCompraId"));
            if (compra == null || compra.Entero("EmpresaId") != empresaId)
                return Respuesta.Error("No se encontró el pedido.");
            if (!desde.Contains(compra.Texto("Estado")))
                return Respuesta.Error("El pedido #" + compra.Texto("NumeroDeCompra") + " no puede darse por " + palabra + " en su estado actual.");
            compra["Estado"] = hacia;
            compra["FechaDeActualizacion"] = Almacen.Ahora();
            return Respuesta.Exito("El pedido #" + compra.Texto("NumeroDeCompra") + " fue dado por " + palabra + ".", compra.Entero("ClienteCompraId"));
        }

        static JsonArray Lista(Peticion p, IEnumerable<JsonObject> compras) =>
            new JsonArray(compras.OrderByDescending(c => c.Entero("ClienteCompraId")).Select(c => (JsonNode)PedidoEnviado(p, c)).ToArray());

        /// <summary>El modelo PedidoEnviado (§14) de un pedido, con las banderas de su estado (§5.3).</summary>
        static JsonObject PedidoEnviado(Peticion p, JsonObject compra)
        {
            var empresa = p.Datos.Empresa(compra.Entero("EmpresaId")) ?? new JsonObject();
            var cliente = p.Datos.Cliente(compra.Entero("ClienteId"));
            var comprador = compra.Objeto("Comprador") ?? new JsonObject();
            string estado = compra.Texto("Estado");
            return new JsonObject
            {
                ["ClienteCompraId"] = compra.Entero("ClienteCompraId"),
                ["FechaDeRegistro"] = compra.Texto("FechaDeRegistro"),
                ["EmpresaId"] = compra.Entero("EmpresaId"),
                ["EmpresaNombre"] = empresa.Texto("Nombre"),
                ["EmpresaLogo"] = p.Url(empresa.Texto("SourceLogo")),
                ["NumeroDeCompra"] = compra.Texto("NumeroDeCompra"),
                ["ClienteNombre"] = comprador.Texto("NombreOrRazonSocial"),
                ["ClienteIdentificacion"] = Vistas.IdentificacionConTipo(p, comprador.Entero("TipoPersonaId"), comprador.Texto("Identificacion")),
                ["ClienteDireccionFiscal"] = comprador.Texto("DireccionFiscal"),
                ["ClienteTipoGeneroId"] = comprador.Entero("TipoGeneroId").ToString(),
                ["ClienteTelefono"] = comprador.Texto("Telefono"),
                ["ClienteEmail"] = comprador.Texto("Email"),
                ["ClienteFotoPerfil"] = cliente == null ? "" : p.Url(cliente.Texto("SourceFotoDePerfil")),
                ["EnvioDireccion"] = comprador.Texto("DireccionDeEnvio"),
                ["EnvioPuntoDeReferencia"] = comprador.Texto("PuntoDeReferencia"),
                ["EnvioLatitud"] = comprador.Texto("Latitud"),
                ["EnvioLongitud"] = comprador.Texto("Longitud"),
                ["EnvioObservacion"] = comprador.Texto("Observacion"),
                ["IsPorAprobar"] = estado == PorAprobar,
                ["IsPorConfirmarPago"] = false,
                ["IsPorVerificarPago"] = false,
                ["IsPorSerDespachado"] = estado == PorSerDespachado,
                ["IsDarPedidoPorRecibido"] = estado == Despachado,
                ["IsDarPedidoPorEntregado"] = estado == PorSerDespachado || estado == Despachado,
                ["Sucursales"] = new JsonArray(new JsonObject
                {
                    ["SucursalId"] = compra.Entero("SucursalId"),
                    ["SucursalNombre"] = compra.Texto("SucursalNombre"),
                    ["Productos"] = compra.Lista("Productos").DeepClone()
                })
            };
        }

        static string Moneda(Peticion p, JsonObject empresa) =>
            p.Datos.Buscar("TiposDeMonedas", "Id", empresa.Entero("MostrarPrecioTipoMonedaId")).Texto("Simbolo");
    }
}
