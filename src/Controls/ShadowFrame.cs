/*
 * Declares a Frame subclass that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    public class ShadowFrame : Frame
    {
        public ShadowFrame()
        {
        }
    }
}
