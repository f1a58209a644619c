// Sustituto de Xamarin.Essentials: el dispositivo de prueba. SecureStorage se guarda en un archivo JSON de la carpeta FENROZA_DATOS; compartir, llamar y abrir mapas se escriben en la consola y quedan en AccionesDelDispositivo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class AccionesDelDispositivo
    {
        public static List<string> Lista { get; } = new List<string>();

        internal static void Anotar(string accion)
        {
            Lista.Add(accion);
            Console.WriteLine(accion);
        }
    }

    /// <summary>
    /// Values sit as plain JSON text in this stub, not encrypted as the real SecureStorage does
    /// with the platform keychain or keystore.
    /// </summary>
    public static class SecureStorage
    {
        static string Archivo
        {
            get
            {
                var carpeta = Environment.GetEnvironmentVariable("FENROZA_DATOS");
                if (string.IsNullOrEmpty(carpeta))
                    carpeta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fenroza");
                Directory.CreateDirectory(carpeta);
                return Path.Combine(carpeta, "SecureStorage.json");
            }
        }

        static Dictionary<string, string> Leer() => File.Exists(Archivo)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Archivo))
            : new Dictionary<string, string>();

        static void Escribir(Dictionary<string, string> valores) => File.WriteAllText(Archivo, JsonConvert.SerializeObject(valores));

        public static Task<string> GetAsync(string key) => Task.FromResult(Leer().TryGetValue(key, out var valor) ? valor : null);

        public static Task SetAsync(string key, string value)
        {
            var valores = Leer();
            valores[key] = value;
            Escribir(valores);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var valores = Leer();
            var quitado = valores.Remove(key);
            Escribir(valores);
            return quitado;
        }
    }

    public static class AppInfo
    {
        /// <summary>
        /// In this stub Name and PackageName both come from the assembly name, unlike the real
        /// AppInfo, which reads the installed app package.
        /// </summary>
        static System.Reflection.AssemblyName Ensamblado => Xamarin.Forms.Application.Current?.GetType().Assembly.GetName()
            ?? typeof(AppInfo).Assembly.GetName();
        public static string Name => Ensamblado.Name;
        public static string PackageName => Ensamblado.Name;
        public static Version Version => Ensamblado.Version;
        public static string VersionString => Version.ToString(2);
        public static string BuildString => Version.Build.ToString();
    }

    public struct DevicePlatform
    {
        readonly string nombre;
        DevicePlatform(string nombre) { this.nombre = nombre; }
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");
        public override string ToString() => nombre ?? "";
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed values in this stub; the real DeviceInfo reads them from the device.
        /// </summary>
        public static string Model => "Consola";
        public static string Manufacturer => "Fenroza";
        public static string Name => Environment.MachineName;
        public static DevicePlatform Platform => DevicePlatform.Unknown;
        public static string VersionString => Environment.OSVersion.Version.ToString();
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Always the same display in this stub, whatever the machine; the real one measures the
        /// screen and also reports orientation and rotation.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.625);
    }

    public class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            AccionesDelDispositivo.Anotar("[compartir] " + request.Uri + " " + request.Text);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => AccionesDelDispositivo.Anotar("[llamar] " + number);
    }

    public enum NavigationMode { None, Default, Bicycling, Driving, Transit, Walking }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(double latitude, double longitude) => OpenAsync(latitude, longitude, new MapLaunchOptions());

        public static Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            AccionesDelDispositivo.Anotar(FormattableString.Invariant($"[mapa] {latitude},{longitude} {options.NavigationMode}"));
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public double? Accuracy { get; set; }
        public double? Course { get; set; }
        public double? Speed { get; set; }
        public bool IsFromMockProvider { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// Always null in this stub, as on a device that has no cached location.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult<Location>(null);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }
}
