// Stand-in for FFImageLoading.Forms: a Xamarin.Forms Image with the caching options and the tint
// transformation that MyImage sets; the transformations are kept, not drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    public class TintTransformation : FFImageLoading.Work.ITransformation
    {
        public TintTransformation(int r, int g, int b, int a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public int R { get; }
        public int G { get; }
        public int B { get; }
        public int A { get; }
        public bool EnableSolidColor { get; set; }

        public string Key
        {
            get { return "Tint" + R + "," + G + "," + B + "," + A + "," + EnableSolidColor; }
        }
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public int LoadingDelay { get; set; }
        public bool FadeAnimationEnabled { get; set; }
        public List<FFImageLoading.Work.ITransformation> Transformations { get; set; }
    }
}
