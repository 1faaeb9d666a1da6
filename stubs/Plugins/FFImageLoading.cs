// Stand-in for FFImageLoading (Forms, Svg.Forms, Transformations): a cached image is a plain Xamarin.Forms Image.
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
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
        public string Key => "CircleTransformation";
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// Stored but never applied in this stub, while FFImageLoading applies each transformation
        /// to the loaded image.
        /// </summary>
        public List<FFImageLoading.Work.ITransformation> Transformations { get; set; } = new List<FFImageLoading.Work.ITransformation>();

        public void ReloadImage()
        {
            var source = Source;
            Source = null;
            Source = source;
        }
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
