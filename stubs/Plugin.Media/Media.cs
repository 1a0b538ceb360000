// Stand-in for Plugin.Media (not served by the registry): the phone's camera and gallery.
// The picture the camera takes, or the one the user picks, is the image file named by
// DORVABEX_FOTO; with none set the user cancels. DORVABEX_SIN_CAMARA=1 is a phone without camera.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public int? MaxWidthHeight { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public int? MaxWidthHeight { get; set; }
        public bool? AllowCropping { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable => Environment.GetEnvironmentVariable("DORVABEX_SIN_CAMARA") != "1";

        public bool IsTakePhotoSupported => IsCameraAvailable;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            string foto = Environment.GetEnvironmentVariable("DORVABEX_FOTO");
            return Task.FromResult(string.IsNullOrEmpty(foto) ? null : new MediaFile(foto));
        }

        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            MediaFile foto = await PickPhotoAsync();
            if (foto == null)
            {
                return null;
            }

            // The camera stores its picture in the app's own folder, under the name asked for.
            string carpeta = Path.Combine(Path.GetTempPath(), "DorvaBex", options.Directory ?? string.Empty);
            Directory.CreateDirectory(carpeta);
            string ruta = Path.Combine(carpeta, options.Name ?? Path.GetFileName(foto.Path));
            File.Copy(foto.Path, ruta, true);
            return new MediaFile(ruta);
        }
    }
}
