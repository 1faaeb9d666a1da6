using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>An Editor drawn with the required-field image beside it (the platform renderer drew the image).</summary>
    public class ImageEditor : Editor
    {
    }
}
