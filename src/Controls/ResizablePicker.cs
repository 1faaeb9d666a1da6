using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A Picker whose height follows its text size (the platform renderer did the resizing).</summary>
    public class ResizablePicker : Picker
    {
    }
}
