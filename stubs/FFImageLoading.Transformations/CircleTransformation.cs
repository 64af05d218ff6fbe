// Stand-in for FFImageLoading's CircleTransformation (not served here): keeps the border settings.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }
        public string BorderHexColor { get; set; }
    }
}
