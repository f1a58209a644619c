// Sustituto del API web de la tienda (scripts PHP): registro de los scripts "carpeta/script" y su atributo [Script].
using System.Reflection;

namespace ApiRest
{
    /// <summary>
    /// Marca un método como el script "carpeta/script" (sin ".php"). El método debe ser
    /// <c>static object Nombre(Peticion p)</c> en cualquier clase estática del proyecto; se descubre solo,
    /// así que un archivo nuevo por área no toca ningún otro archivo.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ScriptAttribute : Attribute
    {
        public string Nombre { get; }
        public ScriptAttribute(string nombre) { Nombre = nombre; }
    }

    /// <summary>Tabla de scripts: "fenroza/datosTiendaOnline" → método.</summary>
    public static class Scripts
    {
        static Dictionary<string, Func<Peticion, object>> tabla;

        public static Func<Peticion, object> Buscar(string nombre)
        {
            Func<Peticion, object> manejador;
            return Tabla().TryGetValue(nombre, out manejador) ? manejador : null;
        }

        public static IEnumerable<string> Nombres() => Tabla().Keys.OrderBy(n => n);

        static Dictionary<string, Func<Peticion, object>> Tabla()
        {
            if (tabla != null) return tabla;
            var nueva = new Dictionary<string, Func<Peticion, object>>(StringComparer.OrdinalIgnoreCase);
            foreach (var tipo in typeof(Scripts).Assembly.GetTypes())
            {
                foreach (var metodo in tipo.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var atributo = metodo.GetCustomAttribute<ScriptAttribute>();
                    if (atributo == null) continue;
                    if (nueva.ContainsKey(atributo.Nombre))
                        throw new InvalidOperationException("Script registrado dos veces: " + atributo.Nombre);
                    nueva[atributo.Nombre] = metodo.CreateDelegate<Func<Peticion, object>>();
                }
            }
            tabla = nueva;
            return tabla;
        }
    }
}
