// Sustituto del API web de la tienda (scripts PHP): arranque por línea de órdenes (dotnet run --project stubs/ApiRest).
namespace ApiRest
{
    public static class Program
    {
        /// <summary>
        /// Argumentos: --urls URL (por omisión http://127.0.0.1:5080) y --datos ARCHIVO (por omisión datos.json
        /// junto al ejecutable). Corre hasta que se detenga (Ctrl+C).
        /// </summary>
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:5080";
            string datos = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
                else if (args[i].StartsWith("--urls=")) url = args[i].Substring("--urls=".Length);
                else if (args[i] == "--datos" && i + 1 < args.Length) datos = args[++i];
            }

            var app = Servidor.Iniciar(url, datos);
            Console.WriteLine("[apirest] escuchando en " + url + Servidor.RutaScripts);
            app.WaitForShutdown();
        }
    }
}
