// Arranque de Fenroza en la consola: inicia la app, espera las cargas del inicio, escribe la pantalla y termina.
using System;
using System.Threading.Tasks;

namespace Fenroza.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Arranque.Ejecutar(args, arranque =>
            {
                Console.WriteLine(arranque.Pantalla());
                return Task.CompletedTask;
            });
        }
    }
}
