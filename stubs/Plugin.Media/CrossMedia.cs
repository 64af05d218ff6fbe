// Stand-in for Plugin.Media (not served here). There is no camera. The gallery is the folder that the
// setting CITY_GALLERY names: picking takes its first file by name; a missing or empty folder answers like a
// cancelled pick (null). Photos are handed on as they are, not resized.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable => false;
        public bool IsTakePhotoSupported => false;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var folder = Environment.GetEnvironmentVariable("CITY_GALLERY");
            var path = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
            return Task.FromResult(path == null ? null : new MediaFile(path));
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }

    public class MediaFile : IDisposable
    {
        readonly string path;

        public MediaFile(string path) => this.path = path;

        public Stream GetStream() => File.OpenRead(path);

        /// <summary>Holds no handle of its own here: each stream from GetStream is its caller's to dispose.</summary>
        public void Dispose() { }
    }

    public class PickMediaOptions
    {
        public int CustomPhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public int CustomPhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public bool AllowCropping { get; set; }
    }
}
