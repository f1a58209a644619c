/*
 * Bundles the API key and version constants from WebService with new app, device and geolocation
 * snapshots. Each snapshot fills itself in its own constructor when this object is created.
 */
using Fenroza.Lib.WebServices.Base;
using Xamarin.Essentials;

namespace Fenroza.Lib.Clases
{
    public class InformacionClienteApi
    {
        public string ClaveApi { get; set; }
        public string ApiVersion { get; set; }
        public InformacionApp App { get; set; }
        public InformacionDispositivo Dispositivo { get; set; }
        public InformacionGeolocalizacion Geolocalizacion { get; set; }

        public InformacionClienteApi()
        {
            this.ClaveApi = WebService.CLAVE_API;
            this.ApiVersion = WebService.API_VERSION;
            this.App = new InformacionApp();
            this.Dispositivo = new InformacionDispositivo();
            // The geolocation constructor only zeroes its fields, so the location values here are
            // all 0.
            this.Geolocalizacion = new InformacionGeolocalizacion();
        }
    }
}
