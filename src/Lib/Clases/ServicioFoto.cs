/*
 * Wraps the Media plugin. A shared instance initializes the plugin and offers photo picking from
 * the gallery and photo capture with the camera. A positive size limit resizes the image, and the
 * methods return null when the camera is unavailable or the operation is cancelled.
 */
using System;
using IoFile = System.IO.File;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Fenroza.Lib.Clases
{
    internal class ServicioFoto
    {
        /// <summary>
        /// Created on the first read of Instancia and reused afterwards.
        /// </summary>
        private static ServicioFoto _Instancia;
        public ServicioFoto()
        {
            // The Media plugin needs Initialize to run before its other CrossMedia calls.
            CrossMedia.Current.Initialize();
        }
        public static ServicioFoto Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new ServicioFoto();
                }
                return _Instancia;
            }
        }

        /// <summary>
        /// The default of 200 downsizes picked photos unless 0 or less is passed.
        /// </summary>
        public async Task<MediaFile> SeleccionarFotoAsync(int _MaxWidthHeight = 200)
        {
            MediaFile foto=null;
            try {
                

                // Picking from the gallery is also refused when the camera is unavailable or
                // cannot take photos.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    return null;
                }
                if (_MaxWidthHeight > 0)
                {
                    // MaxWidthHeight limits the longest side and keeps the aspect ratio, so a
                    // 4000x3000 photo at 200 becomes 200x150. RotateImage applies the stored
                    // orientation.
                    foto = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = _MaxWidthHeight,
                        RotateImage = true
                    });
                }
                else
                {
                    // A size of 0 or less returns the image at its original size.
                    foto = await CrossMedia.Current.PickPhotoAsync();
                }
            }
            catch (TaskCanceledException e)
            {
                // Only cancellation becomes null here. Any other exception reaches the caller,
                // unlike in CapturarFotoAsync.
                foto = null;
            }
           



            return foto;
        }

        /// <summary>
        /// The default of 0 selects the full-size branch that saves to a fixed file name.
        /// </summary>
        public async Task<MediaFile> CapturarFotoAsync(int _MaxWidthHeight = 0)
        {
            MediaFile foto=null;
            try
            {

          

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return null;
            }
            if (_MaxWidthHeight > 0)
            {
                foto = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = _MaxWidthHeight,
                    RotateImage = true
                });
            }
            else
            {
                // Stores the capture as "test.jpg" under "Sample" in the plugin's storage
                // location, and only when no size limit is given.
                foto = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = "test.jpg"
                });
            }
            }
            catch (TaskCanceledException e)
            {
                foto = null;
            }
            catch (Exception e) { }

            // Null after cancellation or any other exception, which the general catch swallows.
            return foto;
        }

    }
}
