/*
 * Holds a location snapshot. The constructor sets every field to zero and Timestamp to its
 * default. The private ObtenerLocalizacion can fill the fields from the last known location, but
 * nothing in this class calls it.
 */
using System;
using Xamarin.Essentials;

namespace Fenroza.Lib.Clases
{
    public class InformacionGeolocalizacion
    {
        public double  Accuracy { get; set; }
        public double Altitude { get; set; }
        public double Course { get; set; }
        /// <summary>
        /// Stored as 1 when the location came from a mock provider and 0 otherwise.
        /// </summary>
        public int IsFromMockProvider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
        public DateTimeOffset Timestamp { get; set; }

        public InformacionGeolocalizacion() {
            this.Accuracy = 0;
            this.Altitude = 0;
            this.Course = 0;
            this.IsFromMockProvider = 0;
            this.Latitude = 0;
            this.Longitude = 0;
            this.Speed = 0;
            this.Timestamp = default(DateTimeOffset);
        }

        /// <summary>
        /// Because this is async void, no caller can await it, and the fields change after it
        /// returns.
        /// </summary>
        private async void ObtenerLocalizacion()
        {
            try
            {
                // This can return null when no cached location exists. Reading location.Accuracy
                // then throws, the general catch swallows it, and all fields keep their earlier
                // values.
                Location location = await Geolocation.GetLastKnownLocationAsync();
                // Accuracy, Altitude, Course and Speed are nullable. Casting a null one throws, so
                // the fields assigned before it keep new values and the rest keep old ones. For
                // example, if Altitude is null, only Accuracy is updated.
                this.Accuracy = (double)location.Accuracy;
                this.Altitude = (double)location.Altitude;
                this.Course = (double)location.Course;
                this.IsFromMockProvider = location.IsFromMockProvider ? 1 : 0;
                this.Latitude = location.Latitude;
                this.Longitude = location.Longitude;
                this.Speed = (double)location.Speed;
                this.Timestamp = location.Timestamp;
            }
            catch(FeatureNotSupportedException)
            {
            }
            catch (PermissionException)
            {
            }
            catch (Exception)
            {
            }
        }
    }
}
