// Stand-in for FFImageLoading's CachedImage (not served here): a Forms Image that keeps its transformations
// and applies none.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public bool DownsampleToViewSize { get; set; }
        public List<Work.ITransformation> Transformations { get; set; } = new List<Work.ITransformation>();
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
