/*
 * Copies the running app's build, name, package and version data from Xamarin.Essentials AppInfo,
 * plus WebService.AppInstallId, once at construction. Later changes to those sources do not reach
 * an existing instance.
 */
using Fenroza.Lib.WebServices.Base;
using System;
using Xamarin.Essentials;

namespace Fenroza.Lib.Clases
{
    public class InformacionApp
    {
        public string BuildString { get; set; }
        public string Name { get; set; }
        public string PackageName { get; set; }
        public string Version { get; set; }
        public string VersionString { get; set; }
        public string AppInstallId { get; set; }
        public InformacionApp() {
            this.BuildString = AppInfo.BuildString;
            this.Name = AppInfo.Name;
            this.PackageName = AppInfo.PackageName;
            // Stores the System.Version object as text rather than keeping the object.
            this.Version = AppInfo.Version.ToString();
            this.VersionString = AppInfo.VersionString;
            this.AppInstallId = WebService.AppInstallId;
        }
    }
}
