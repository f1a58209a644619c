/*
 * Reads the device's model, manufacturer, name, platform, OS version and main display size from
 * Xamarin.Essentials once, when the object is constructed.
 */
using Fenroza.Lib.WebServices.Base;
using Xamarin.Essentials;

namespace Fenroza.Lib.Clases
{
    
    public class InformacionDispositivo
    {
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public string NombreOperatingSystem { get; set; }
        public string VersionOperatingSystem { get; set; }
        public double DisplayHeight { get; set; }
        public double DisplayWidth { get; set; }
        public InformacionDispositivo() {
            this.Model = DeviceInfo.Model;
            this.Manufacturer = DeviceInfo.Manufacturer;
            this.Name = DeviceInfo.Name;
            // The platform value is kept as its string form.
            this.NombreOperatingSystem = DeviceInfo.Platform.ToString();
            this.VersionOperatingSystem = DeviceInfo.VersionString;
            // MainDisplayInfo reports height and width in pixels for the orientation at the moment
            // of construction.
            this.DisplayHeight = DeviceDisplay.MainDisplayInfo.Height;
            this.DisplayWidth = DeviceDisplay.MainDisplayInfo.Width;
        }
    }
}
