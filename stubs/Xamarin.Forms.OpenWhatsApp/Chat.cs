// Sustituto de Xamarin.Forms.OpenWhatsApp: el chat que se abriría en el teléfono se escribe en la consola y queda en Abiertos.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.OpenWhatsApp
{
    public static class Chat
    {
        public static List<(string Numero, string Mensaje)> Abiertos { get; } = new List<(string, string)>();

        public static void Open(string number, string message)
        {
            Abiertos.Add((number, message));
            Console.WriteLine("[whatsapp] " + number + ": " + message);
        }
    }
}
