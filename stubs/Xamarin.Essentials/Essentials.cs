// Stand-in for Xamarin.Essentials, whose served package only throws off a device: the app's
// package files (shipped beside the app's assembly) and the phone's display, set by the host.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            return Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
        }
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; set; }
    }
}
