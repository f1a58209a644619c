/*
 * Spanish user-facing message constants. Three cover failures to reach the service or the network,
 * and one labels an always-show-first option. Being const, their values are compiled into each
 * caller.
 */
namespace Fenroza.Helpers
{

    public class Mensajes
    {
        public const string SinConexionAlServicio = "No se pudo conectar al servicio. Verifica que tengas acceso a internet  e intenta nuevamente.";
        public const string NoSePudoObtenerUnaRespuestaDelServicio = "No se pudo obtener una respuesta correcta del servicio, estamos trabajando para solventar este problema.";
        public const string SinConexionInternet = "No tienes acceso a la red, debes verificar tu conexión a internet.";
        public const string SiempreMostrarPrimero = "Siempre mostrar y de primero";
    }
}
