using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using global::Fenroza.Lib.Clases;
using global::Fenroza.Lib.Model;
using global::Fenroza.Lib.WebServices.Base;
using Newtonsoft.Json;
using Xamarin.Essentials;

/**
 * Sesión de usuario básica, para usarse en autentificaciones de Web Servises.
 * */
public class UserSesion : ResultadoWebService
{
    /// <summary>
    /// Process-wide current session; it starts as a guest and is replaced, not mutated, on login or
    /// logout.
    /// </summary>
    public static UserSesion userSesion = new UserSesion();

    public UserSesion()
    {
        ClienteId = 0;
        PrefijoTipoPersona = "";
        Identificacion = "";
        Nombre = "Invitado";
        DireccionDeEnvio = "";
        TokenSecurity = "";
        Permisos = new List<int>();
        IsRegistrarClientes = false;
        IsCorreoVerificado = false;
        IsInvitado = true;
    }

    public int ClienteId { get; set; }

    /* Tipo de identifacion sin número, puede ser V para venezolanos
     * E para extranjeros J para jurídicos */
    public string PrefijoTipoPersona { get; set; }

    public string Identificacion { get; set; }

    /* Cuando es una persona jurídica, la empresa, es el nombre fantasía */
    public string Nombre { get; set; }

    public string DireccionDeEnvio { get; set; }

    /* Identifica al usuario */
    public string TokenSecurity { get; set; }

    public bool IsRegistrarClientes { get; set; }

    public bool IsCorreoVerificado { get; set; }

    public bool IsInvitado { get; set; }

    public List<int> Permisos { get; set; }

    public string SourceFotoDePerfil { get; set; }

    public string UrlApiRestService { get; set; }

    /// <summary>
    /// These permission helpers read the static session rather than this instance, unlike the
    /// hashtag, featured products and photo helpers.
    /// </summary>
    internal bool IsPermisoGestionDeEdicionDeRegistroDeEmpresa()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_edicion_de_registro_de_empresa);
    }

    public bool IsPermisoGestionDeLineasAndSubLineas()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_lineas_and_sub_lineas);
    }

    internal bool IsPermisoGestionDeFichas()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_fichas_de_productos_y_servicios);
    }

    internal bool IsPermisoGestionDeInventario()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_inventario_de_productos_y_servicios);
    }

    internal bool IsPermisoGestionDeInterEmpresas()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_inter_empresas);
    }

    /// <summary>
    /// Always returns true; whether sign-in worked shows only in userSesion.IsInvitado. Any storage
    /// or network exception leaves the session as a guest.
    /// </summary>
    public async static Task<bool> Inicializar()
    {
        bool is_sesion_iniciada = false;
        try
        {
            string ultimo_empresa_id = await SecureStorage.GetAsync("UltimoEmpresaId");

            // A deep link's shop id overrides the stored one and is persisted, so it also becomes
            // the last visited shop.
            if (!string.IsNullOrEmpty(WebService.DeepLink))
            {
                var eu = new EnlaceProfundo(WebService.DeepLink);
                if (!string.IsNullOrEmpty(eu.GetValueEmpresaId()) && int.TryParse(eu.GetValueEmpresaId(), out _))
                {
                    ultimo_empresa_id = eu.GetValueEmpresaId();
                    await SecureStorage.SetAsync("UltimoEmpresaId", ultimo_empresa_id);

                    // Para que la acción sea única.
                    if(eu.GetValueActionName().Equals("tienda"))
                        WebService.DeepLink = "";
                }
            }

            // Single-shop builds ignore both stored and deep-linked ids and always load the
            // configured shop.
            if (!WebService.IsMultiEmpresas)
            {
                ultimo_empresa_id = WebService.EmpresaId.ToString();
            }

            if (!string.IsNullOrEmpty(ultimo_empresa_id))
            {
                WebService ws = new WebService("coleccion/empresas.php");
                // Sent before the credential login below, so it carries whatever token the session
                // already holds.
                ws.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);
                ws.AddParametroJson("EmpresaId", ultimo_empresa_id);
                await ws.SendPostJsonAsync();
                if (ws.StatusCodeIs200())
                {
                    List<Empresa> listado_de_empresas =
                       JsonConvert.DeserializeObject<List<Empresa>>(ws.GetHttpRespuesta().Content);
                    // Only the first returned shop is used; an empty list leaves
                    // WebService.Empresa and EmpresaId unchanged.
                    if (listado_de_empresas.Count > 0)
                    {
                        // Es necesario para que se guarde el historial de empresas visitadas porque este usa
                        // el EmpresaId de acuerdo a esta variable.
                        WebService.EmpresaId = (WebService.Empresa = listado_de_empresas[0]).EmpresaId;
                    }
                }
            }

            string username = await SecureStorage.GetAsync("Username");
            string password = await SecureStorage.GetAsync("Password");


            // Both saved values must be present; otherwise no login is attempted and the session
            // falls back to a guest.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
            {
                WebService ws = new WebService("fenroza/autentificarse.php");
                ws.AddParametroJson("Username", username);
                ws.AddParametroJson("Password", password);

                await ws.SendPostJsonAsync();

                if (ws.StatusCodeIs200())
                {
                    try
                    {
                        var userSesion = JsonConvert.DeserializeObject<UserSesion>(ws.GetHttpRespuesta().Content);
                        // A 200 response with IsOperacionExitosa false is treated like a failed
                        // login.
                        if (userSesion.IsOperacionExitosa)
                        {
                            await EstablecerSesion(userSesion);
                            is_sesion_iniciada = true;
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                }

            }
        }
        catch (Exception ex)
        {
            // En caso de no poder leer el archivo
        }

        // Resets to a fresh guest so a partially set session is never kept after a failed sign-in.
        if (!is_sesion_iniciada)
        {
            userSesion = new UserSesion();
        }
        return true;
    }

    /// <summary>
    /// Función que retorna si el usuario se le está permitido acceder a Gestión de Pedidos Recibidos
    /// </summary>
    internal bool IsPermisoGestionDePedidosRecibidos()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_pedidos_recibidos);
    }

    /// <summary>
    /// Función que retorna si el usuario se le está permitido acceder a Gestión de Pagos Recibidos
    /// </summary>
    internal bool IsPermisoGestionDePagosRecibidos()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_pagos_recibidos);
    }

    /// <summary>
    /// Función que retorna si el usuario se le está permitido acceder a Gestión de Pedidos por Facturar
    /// </summary>
    internal bool IsPermisoPedidosPorFacturar()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_pedidos_por_facturar);
    }

    /// <summary>
    /// Función que retorna si el usuario se le está permitido acceder a Gestión de Pedidos por Despachar
    /// </summary>
    internal bool IsPermisoPedidosPorDespachar()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_pedidos_por_despachar);
    }

    /// <summary>
    /// Función que retorna si el usuario se le está permitido acceder a Gestión de Asignación de Permisos
    /// </summary>
    internal bool IsPermisoGestionDeAsignacionDePermisos()
    {
        return userSesion.IsPermiso(Permiso.Gestion_de_asignacion_de_permisos);
    }


    /// <summary>
    /// Función que retorna si el usuario actual tiene cualquier permiso perteneciente a algún permiso administrativo
    /// </summary>
    internal bool IsGestionesAdministrativas()
    {
        // Returns on the first match; an empty Permisos list yields false.
        List<int> list_permisos_administrativos = new List<int> {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 18
        };

        foreach (int permiso_id in list_permisos_administrativos)
        {
            if (userSesion.IsPermiso(permiso_id))
            {
                return true;
            }
        }
        return false;
    }
    
    internal bool IsPermisoGestionDeFotosDeProductos()
    {
        return IsPermiso(Permiso.Gestion_de_fotos_de_productos);
    }

    /// <summary>
    /// Replaces the global session with the server's object and marks it as a signed-in user;
    /// nothing here is awaited.
    /// </summary>
    public static async Task EstablecerSesion(UserSesion userSesion)
    {
        UserSesion.userSesion = userSesion;
        UserSesion.userSesion.IsInvitado = false;
    }

    internal static string geNombreDeUsuario()
    {
        return userSesion.Nombre;
    }

    /// <summary>
    /// Async void: callers cannot await completion, and storage errors are silently dropped.
    /// </summary>
    internal async static void SaveUsernameAndPassword(string username, string password)
    {
        try
        {
            await SecureStorage.SetAsync("Username", username);
            await SecureStorage.SetAsync("Password", password);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Keeps the saved credentials, so the next Inicializar signs the user back in; CerrarSesion
    /// removes them.
    /// </summary>
    internal static void Logout()
    {
        userSesion = new UserSesion();
    }

    internal async static Task CerrarSesion()
    {
        try
        {
            SecureStorage.Remove("Username");
            SecureStorage.Remove("Password");
        }
        catch (Exception)
        {
        }

        userSesion = new UserSesion();
    }

    /// <summary>
    /// Función que actualiza los permisos desde el servidor hacia la instancia de una UserSesion
    /// </summary>
    public async Task ActualizarPermisosAsync()
    {
        /* Actualizar esta sesión */
        Permisos.Clear();

        try
        {
            var ws = new WebService("fenroza/permisos.php");
            // Permissions are requested for the currently selected shop, so they change when
            // WebService.EmpresaId changes.
            ws.AddParametroJson("EmpresaId", WebService.EmpresaId.ToString());

            ws.AddParametroJson("ClienteTokenSecurity", UserSesion.userSesion.TokenSecurity);

            await ws.SendPostJsonAsync();

            if (ws.GetStatus() == 200)
            {
                this.Permisos = JsonConvert.DeserializeObject<List<int>>(ws.GetHttpRespuesta().Content);
            }
        }
        catch (Exception ex)
        {
        }
    }

    public bool IsPermiso(int permiso_id)
    {
        return this.Permisos.Contains(permiso_id);
    }

    internal bool IsPermisoGestionDeHashtag()
    {
        return IsPermiso(Permiso.Gestion_de_hashtag);
    }

    internal bool IsPermisoGestionProductosDestacados()
    {
        return IsPermiso(Permiso.Gestion_de_productos_destacados);
    }
}
