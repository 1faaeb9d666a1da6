// Stand-in for Microcharts and SkiaSharp (SkiaSharp.Views.Forms): the chart entry, the colour and the canvas view, plain.
using Xamarin.Forms;

namespace SkiaSharp
{
    public readonly struct SKColor
    {
        public SKColor(byte red, byte green, byte blue, byte alpha = 255)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public byte Alpha { get; }

        public static SKColor Parse(string hex)
        {
            var c = Color.FromHex(hex);
            return new SKColor((byte)(c.R * 255), (byte)(c.G * 255), (byte)(c.B * 255), (byte)(c.A * 255));
        }
    }
}

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// Empty here: it draws nothing and raises no PaintSurface, unlike SkiaSharp's canvas view.
    /// </summary>
    public class SKCanvasView : View
    {
    }
}

namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float? value)
        {
            Value = value;
        }

        public float? Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SkiaSharp.SKColor Color { get; set; }
    }
}
