// Sustituto del API web de la tienda (scripts PHP): la cuenta del cliente — entrar y salir, registrarse y editar sus datos, clave, correo, foto de perfil y verificadores.
using System.Text.Json.Nodes;

namespace ApiRest
{
    /// <summary>
    /// Trabajos J17–J24: endpoints.md §1.1–§1.10, §2.2–§2.3. Aquí no sale ningún correo; lo que el servidor real mandaría
    /// por correo surte efecto en el acto, con una sola regla: la clave que llevaría (la primera de un cliente nuevo y la
    /// renovada) es el número de identificación del cliente, y el enlace de verificación que llevaría cuenta como
    /// abierto (registrarse y pedir un nuevo enlace dejan el correo verificado; el cambio de correo se hace ya).
    /// </summary>
    public static class Sesion
    {
        /// <summary>§1.1: correo (Username) y clave; el correo debe estar verificado. Permisos: los de la última tienda abierta.</summary>
        [Script("fenroza/autentificarse")]
        static object Autentificarse(Peticion p)
        {
            var cliente = p.Datos.ClientePorCredenciales(p.Texto("Username"), p.Texto("Password"));
            if (cliente == null)
            {
                var error = Respuesta.Error("Dirección de correo o clave de acceso incorrecta");
                error["IsCorreoVerificado"] = true;
                return error;
            }
            if (!cliente.Bool("IsCorreoVerificado"))
            {
                var error = Respuesta.Error("Su dirección de correo no ha sido verificada");
                error["IsCorreoVerificado"] = false;
                return error;
            }
            string token = p.Datos.NuevaSesion(cliente.Entero("ClienteId"));
            return Vistas.UserSesion(p, cliente, token, cliente.Entero("UltimaEmpresaId"));
        }

        /// <summary>§1.10: los ids de permisos del cliente del token en la tienda enviada ([] para ninguno o sin sesión).</summary>
        [Script("fenroza/permisos")]
        static object Permisos(Peticion p) => p.Datos.PermisosDe(p.ClienteId, p.Entero("EmpresaId"));

        /// <summary>§1.2: el enlace "enviado" cuenta como abierto: el correo queda verificado.</summary>
        [Script("fenroza/enviarNuevoCodigoDeValidacionDeCorreo")]
        static object EnviarNuevoCodigoDeValidacionDeCorreo(Peticion p)
        {
            var cliente = p.Datos.ClientePorEmail(p.Texto("Email"));
            if (cliente == null) return Respuesta.Error("Dirección de correo no registrada");
            if (cliente.Bool("IsCorreoVerificado")) return Respuesta.Error("Su dirección de correo ya fue verificada");
            cliente["IsCorreoVerificado"] = true;
            return Respuesta.Exito("Le enviamos un nuevo link de verificación a " + cliente.Texto("Email") + "; su correo quedó verificado.");
        }

        /// <summary>§1.8: cierra la sesión del token.</summary>
        [Script("fenroza/cerrarSesion")]
        static object CerrarSesion(Peticion p)
        {
            p.Datos.CerrarSesion(p.Token);
            return Respuesta.Exito();
        }

        /// <summary>
        /// §1.3: sin token crea el cliente (clave = Identificacion, correo verificado); con token actualiza sus datos
        /// (Email, Identificacion y TipoPersonaId no cambian).
        /// </summary>
        [Script("fenroza/registrarse")]
        static object Registrarse(Peticion p)
        {
            if (p.Tiene("ClienteTokenSecurity"))
            {
                var cliente = p.Cliente;
                if (cliente == null) return Respuesta.Error("Debe iniciar sesión para realizar esta operación.");
                CopiarDatos(p, cliente);
                return Respuesta.Exito("Sus datos fueron actualizados", cliente.Entero("ClienteId"));
            }

            string email = p.Texto("Email").Trim();
            string identificacion = p.Texto("Identificacion").Trim();
            if (p.Datos.ClientePorEmail(email) != null) return Respuesta.Error("Dirección de correo ya registrada");
            if (IdentificacionRegistrada(p, p.Entero("TipoPersonaId"), identificacion))
                return Respuesta.Error("El número de cédula o rif ya se encuentra registrado en el sistema");

            int id = p.Datos.NuevoId("Clientes", "ClienteId");
            var nuevo = new JsonObject
            {
                ["ClienteId"] = id,
                ["Email"] = email,
                ["Password"] = identificacion,
                ["IsCorreoVerificado"] = true,
                ["TipoPersonaId"] = p.Entero("TipoPersonaId"),
                ["Identificacion"] = identificacion,
                ["SourceFotoDePerfil"] = "",
                ["UltimaEmpresaId"] = 0
            };
            CopiarDatos(p, nuevo);
            nuevo["DireccionDeEnvioPredeterminada"] = nuevo.Texto("DireccionFiscal");
            p.Datos.Agregar("Clientes", nuevo);
            return Respuesta.Exito("Su cuenta fue registrada; su clave de acceso es su número de identificación", id);
        }

        static void CopiarDatos(Peticion p, JsonObject cliente)
        {
            cliente["PaisId"] = p.Entero("PaisId");
            cliente["NombreOrRazonSocial"] = p.Texto("NombreOrRazonSocial");
            cliente["DireccionFiscal"] = p.Texto("DireccionFiscal");
            cliente["FechaDeNacimiento"] = p.Texto("FechaDeNacimiento");
            cliente["GeneroId"] = p.Entero("GeneroId");
            cliente["Telefono"] = p.Texto("Telefono");
        }

        static bool IdentificacionRegistrada(Peticion p, int tipoPersonaId, string identificacion) =>
            p.Datos.Filas("Clientes").Any(c => c.Entero("TipoPersonaId") == tipoPersonaId && c.Texto("Identificacion").Trim() == identificacion.Trim());

        /// <summary>§1.4: el registro del cliente del token (null si no hay sesión).</summary>
        [Script("fenroza/consultarDatos")]
        static object ConsultarDatos(Peticion p)
        {
            var c = p.Cliente;
            if (c == null) return null;
            return new JsonObject
            {
                ["PaisId"] = c.Entero("PaisId"),
                ["TipoPersonaId"] = c.Entero("TipoPersonaId"),
                ["Identificacion"] = c.Texto("Identificacion"),
                ["NombreOrRazonSocial"] = c.Texto("NombreOrRazonSocial"),
                ["DireccionFiscal"] = c.Texto("DireccionFiscal"),
                ["FechaDeNacimiento"] = c.Texto("FechaDeNacimiento"),
                ["GeneroId"] = c.Entero("GeneroId"),
                ["Telefono"] = c.Texto("Telefono"),
                ["Email"] = c.Texto("Email"),
                ["DireccionDeEnvioPredeterminada"] = c.Texto("DireccionDeEnvioPredeterminada"),
                ["TokenSecurity"] = p.Token
            };
        }

        /// <summary>§1.5: comprueba la clave actual, guarda la nueva y cambia el token (el anterior queda cerrado).</summary>
        [Script("fenroza/cambiarPassword")]
        static object CambiarPassword(Peticion p)
        {
            var c = p.Cliente;
            if (c == null) return Respuesta.Error("Debe iniciar sesión para realizar esta operación.");
            if (c.Texto("Password") != p.Texto("PasswordActual")) return Respuesta.Error("La clave de acceso actual es incorrecta");
            c["Password"] = p.Texto("PasswordNuevo");
            p.Datos.CerrarSesion(p.Token);
            var resultado = Respuesta.Exito("Su clave de acceso fue cambiada", c.Entero("ClienteId"));
            resultado["ClienteTokenSecurityNuevo"] = p.Datos.NuevaSesion(c.Entero("ClienteId"));
            return resultado;
        }

        /// <summary>§1.6: comprueba la clave y cambia el correo en el acto (el enlace de confirmación cuenta como abierto).</summary>
        [Script("fenroza/solicitarCambioDeCorreo")]
        static object SolicitarCambioDeCorreo(Peticion p)
        {
            var c = p.Cliente;
            if (c == null) return Respuesta.Error("Debe iniciar sesión para realizar esta operación.");
            if (c.Texto("Password") != p.Texto("PasswordActual")) return Respuesta.Error("La clave de acceso actual es incorrecta");
            string nuevo = p.Texto("DireccionDeCorreoNueva").Trim();
            if (nuevo == "") return Respuesta.Error("Debe ingresar su nueva dirección de correo");
            var otro = p.Datos.ClientePorEmail(nuevo);
            if (otro != null && otro != c) return Respuesta.Error("La nueva dirección de correo ya se encuentra registrada");
            c["Email"] = nuevo;
            return Respuesta.Exito("Su dirección de correo fue cambiada a " + nuevo, c.Entero("ClienteId"));
        }

        /// <summary>§1.7: la clave renovada es el número de identificación del cliente.</summary>
        [Script("fenroza/renovarPassword")]
        static object RenovarPassword(Peticion p)
        {
            var c = p.Datos.ClientePorEmail(p.Texto("Email"));
            if (c == null) return Respuesta.Error("Dirección de correo no registrada");
            c["Password"] = c.Texto("Identificacion");
            return Respuesta.Exito("Le enviamos su nueva clave de acceso a " + c.Texto("Email") + ": es su número de identificación.", c.Entero("ClienteId"));
        }

        /// <summary>§1.9: guarda la foto del cliente del token; su URL sale luego en UserSesion.SourceFotoDePerfil.</summary>
        [Script("fenroza/actualizarFotoDePerfil")]
        static object ActualizarFotoDePerfil(Peticion p)
        {
            var c = p.Cliente;
            if (c == null) return Respuesta.Error("Debe iniciar sesión para realizar esta operación.");
            string url = p.GuardarFoto(p.Texto("FotoDePerfil"), "perfiles");
            if (url == null) return Respuesta.Error("La foto no es válida");
            c["SourceFotoDePerfil"] = url;
            return Respuesta.Exito("Su foto de perfil fue actualizada", c.Entero("ClienteId"));
        }

        /// <summary>§2.2: IsOperacionExitosa true = el correo ya está registrado.</summary>
        [Script("verificador/isEmailYaRegistrado")]
        static object IsEmailYaRegistrado(Peticion p) =>
            p.Datos.ClientePorEmail(p.Texto("Email")) != null ? Respuesta.Exito("Dirección de correo ya registrada") : Respuesta.Error("");

        /// <summary>§2.3: IsOperacionExitosa true = ya hay un cliente con ese tipo de persona y número.</summary>
        [Script("verificador/isIdentificacionYaRegistrada")]
        static object IsIdentificacionYaRegistrada(Peticion p) =>
            IdentificacionRegistrada(p, p.Entero("TipoPersonaId"), p.Texto("Identificacion")) ? Respuesta.Exito("Identificación ya registrada") : Respuesta.Error("");
    }
}
