// Sustituto del API web de la tienda (scripts PHP): las fotos que el servidor real guarda en disco y sirve por URL.
using System.IO.Compression;
using System.Text;

namespace ApiRest
{
    /// <summary>
    /// GET /media/{ruta}: las fotos subidas (guardadas en memoria en Almacen.Archivos) y las de la semilla
    /// (media/semilla/…), que no se guardan como archivos: se generan como un PNG pequeño de un color sacado de la ruta.
    /// </summary>
    public static class Fotos
    {
        public const string CarpetaSemilla = "media/semilla/";

        /// <summary>Guarda bytes en base64; devuelve la ruta relativa ("media/subidas/carpeta/x.jpg") o null.</summary>
        public static string Guardar(Almacen almacen, string base64, string carpeta)
        {
            if (string.IsNullOrWhiteSpace(base64)) return null;
            byte[] bytes;
            try { bytes = Convert.FromBase64String(base64.Trim()); }
            catch (FormatException) { return null; }
            if (bytes.Length == 0) return null;

            var (tipo, extension) = Tipo(bytes);
            string limpia = new string((carpeta ?? "fotos").Where(c => char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '/').ToArray()).Trim('/');
            if (limpia == "") limpia = "fotos";
            string ruta = "media/subidas/" + limpia + "/" + Guid.NewGuid().ToString("N") + extension;
            almacen.Archivos[ruta] = (bytes, tipo);
            return ruta;
        }

        public static IResult Servir(Almacen almacen, string ruta)
        {
            lock (almacen)
            {
                if (almacen.Archivos.TryGetValue(ruta, out var archivo))
                    return Results.Bytes(archivo.Bytes, archivo.Tipo);
            }
            if (ruta.StartsWith(CarpetaSemilla, StringComparison.OrdinalIgnoreCase))
                return Results.Bytes(Png(16, 16, ColorDe(ruta)), "image/png");
            return Results.NotFound();
        }

        /// <summary>Tipo por los primeros bytes (la app sube lo que dio la galería o la cámara, normalmente JPEG).</summary>
        static (string, string) Tipo(byte[] b)
        {
            if (b.Length > 3 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47) return ("image/png", ".png");
            if (b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8) return ("image/jpeg", ".jpg");
            if (b.Length > 3 && b[0] == 0x47 && b[1] == 0x49 && b[2] == 0x46) return ("image/gif", ".gif");
            if (b.Length > 11 && b[0] == 0x52 && b[1] == 0x49 && b[8] == 0x57 && b[9] == 0x45) return ("image/webp", ".webp");
            if (b.Length > 1 && b[0] == 0x42 && b[1] == 0x4D) return ("image/bmp", ".bmp");
            return ("application/octet-stream", ".bin");
        }

        static (byte R, byte G, byte B) ColorDe(string ruta)
        {
            uint h = 2166136261;
            foreach (char c in ruta) h = (h ^ c) * 16777619;
            return ((byte)(80 + h % 150), (byte)(80 + (h >> 8) % 150), (byte)(80 + (h >> 16) % 150));
        }

        /// <summary>Un PNG RGB de un solo color.</summary>
        public static byte[] Png(int ancho, int alto, (byte R, byte G, byte B) color)
        {
            var filas = new MemoryStream();
            for (int y = 0; y < alto; y++)
            {
                filas.WriteByte(0); // sin filtro
                for (int x = 0; x < ancho; x++) { filas.WriteByte(color.R); filas.WriteByte(color.G); filas.WriteByte(color.B); }
            }
            var comprimido = new MemoryStream();
            using (var z = new ZLibStream(comprimido, CompressionLevel.Optimal, leaveOpen: true))
                z.Write(filas.ToArray());

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var cabecera = new byte[13];
            EscribirEntero(cabecera, 0, ancho);
            EscribirEntero(cabecera, 4, alto);
            cabecera[8] = 8;  // bits por canal
            cabecera[9] = 2;  // RGB
            Bloque(png, "IHDR", cabecera);
            Bloque(png, "IDAT", comprimido.ToArray());
            Bloque(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Bloque(Stream salida, string tipo, byte[] datos)
        {
            var largo = new byte[4];
            EscribirEntero(largo, 0, datos.Length);
            salida.Write(largo);
            var tipoYDatos = Encoding.ASCII.GetBytes(tipo).Concat(datos).ToArray();
            salida.Write(tipoYDatos);
            var crc = new byte[4];
            EscribirEntero(crc, 0, (int)Crc32(tipoYDatos));
            salida.Write(crc);
        }

        static void EscribirEntero(byte[] destino, int posicion, int valor)
        {
            destino[posicion] = (byte)(valor >> 24);
            destino[posicion + 1] = (byte)(valor >> 16);
            destino[posicion + 2] = (byte)(valor >> 8);
            destino[posicion + 3] = (byte)valor;
        }

        static uint Crc32(byte[] datos)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in datos)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
