using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>An image (the certificate's QR code, the customer charter, the menu icons).</summary>
    public class CachedImageControl : Image
    {
    }
}
