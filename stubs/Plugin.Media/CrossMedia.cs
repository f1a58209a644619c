// Sustituto de Xam.Plugin.Media: la cámara y la galería del dispositivo entregan la foto del archivo que nombra FENROZA_FOTO; sin ella, nada, como cuando el usuario cancela.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public bool RotateImage { get; set; }
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public bool RotateImage { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    public class MediaDelDispositivo : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);
        /// <summary>
        /// Fixed to true in this stub; the real plugin reports whether the device actually has a
        /// camera.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        static Task<MediaFile> Foto()
        {
            var archivo = Environment.GetEnvironmentVariable("FENROZA_FOTO");
            return Task.FromResult(string.IsNullOrEmpty(archivo) || !File.Exists(archivo) ? null : new MediaFile(archivo));
        }

        /// <summary>
        /// Options and token are ignored here, so there is no resizing, rotation or saving under
        /// Directory and Name as the real plugin does.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default) => Foto();
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default) => Foto();
    }

    public static class CrossMedia
    {
        public static IMedia Current { get; set; } = new MediaDelDispositivo();
    }
}
