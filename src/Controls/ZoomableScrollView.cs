using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A scroll view whose content the user may zoom (the platform zooms it).</summary>
    public class ZoomableScrollView : ScrollView
    {
    }
}
