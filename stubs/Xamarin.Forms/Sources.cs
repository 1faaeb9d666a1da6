// Stand-in for Xamarin.Forms: gesture recognizers, image and web sources, OnPlatform/OnIdiom values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public interface IGestureRecognizer
    {
    }

    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public TapGestureRecognizer()
        {
        }

        public TapGestureRecognizer(Action<View> tappedCallback)
        {
            Tapped += (s, e) => tappedCallback((View)s);
        }

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public int NumberOfTapsRequired { get { return (int)GetValue(NumberOfTapsRequiredProperty); } set { SetValue(NumberOfTapsRequiredProperty, value); } }

        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            ICommand command = Command;
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    [Flags]
    public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SwipeGestureRecognizer), null);
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(SwipeDirection), typeof(SwipeGestureRecognizer), default(SwipeDirection));

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public SwipeDirection Direction { get { return (SwipeDirection)GetValue(DirectionProperty); } set { SetValue(DirectionProperty, value); } }
        public uint Threshold { get; set; } = 100;

        public event EventHandler<SwipedEventArgs> Swiped;

        public void SendSwiped(View sender, SwipeDirection direction)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
            Swiped?.Invoke(sender, new SwipedEventArgs(CommandParameter, direction));
        }
    }

    public sealed class PanGestureRecognizer : GestureRecognizer
    {
        public int TouchPoints { get; set; } = 1;

        public event EventHandler<PanUpdatedEventArgs> PanUpdated;
    }

    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;
    }

    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public virtual bool IsEmpty => false;

        public static ImageSource FromFile(string file)
        {
            return new FileImageSource { File = file };
        }

        public static ImageSource FromUri(Uri uri)
        {
            return new UriImageSource { Uri = uri };
        }

        public static ImageSource FromStream(Func<Stream> stream)
        {
            return new StreamImageSource { Stream = token => Task.FromResult(stream()) };
        }

        /// <summary>
        /// The name is stored as a file path here, whereas Xamarin.Forms reads the named embedded
        /// resource from the resolving type's assembly into a stream-backed source.
        /// </summary>
        public static ImageSource FromResource(string resource, Type resolvingType = null)
        {
            return new FileImageSource { File = resource };
        }

        /// <summary>
        /// The assembly is ignored and the resource name becomes a file path, whereas Xamarin.Forms
        /// loads the resource from that assembly's manifest resources.
        /// </summary>
        public static ImageSource FromResource(string resource, System.Reflection.Assembly sourceAssembly)
        {
            return new FileImageSource { File = resource };
        }

        public static implicit operator ImageSource(string source)
        {
            if (source == null)
            {
                return null;
            }
            // Only absolute http and https strings become a UriImageSource here; Xamarin.Forms
            // sends any absolute URI whose scheme is not file to FromUri, so other schemes fall
            // through to FromFile in this stub.
            return Uri.TryCreate(source, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https")
                ? FromUri(uri) : FromFile(source);
        }

        public static implicit operator ImageSource(Uri uri)
        {
            return uri == null ? null : FromUri(uri);
        }

        public virtual Task<bool> Cancel()
        {
            return Task.FromResult(false);
        }
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return (ImageSource)value;
        }
    }

    [TypeConverter(typeof(FileImageSourceConverter))]
    public sealed class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource), null);

        public string File { get { return (string)GetValue(FileProperty); } set { SetValue(FileProperty, value); } }
        public override bool IsEmpty => string.IsNullOrEmpty(File);

        public static implicit operator FileImageSource(string file)
        {
            return (FileImageSource)FromFile(file);
        }

        public static implicit operator string(FileImageSource file)
        {
            return file?.File;
        }

        public override string ToString()
        {
            return File;
        }
    }

    public class FileImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return (FileImageSource)value;
        }
    }

    public sealed class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource), null);

        public Uri Uri { get { return (Uri)GetValue(UriProperty); } set { SetValue(UriProperty, value); } }
        public bool CachingEnabled { get; set; } = true;
        public TimeSpan CacheValidity { get; set; } = TimeSpan.FromDays(1);
        public override bool IsEmpty => Uri == null;

        public override string ToString()
        {
            return Uri?.ToString();
        }
    }

    public class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
        public override bool IsEmpty => Stream == null;

        public override string ToString()
        {
            return "(stream)";
        }
    }

    public class FontImageSource : ImageSource
    {
        public static readonly BindableProperty GlyphProperty = BindableProperty.Create(nameof(Glyph), typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(FontImageSource), 30.0);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FontImageSource), Color.Default);

        public string Glyph { get { return (string)GetValue(GlyphProperty); } set { SetValue(GlyphProperty, value); } }
        public string FontFamily { get { return (string)GetValue(FontFamilyProperty); } set { SetValue(FontFamilyProperty, value); } }
        [TypeConverter(typeof(FontSizeConverter))]
        public double Size { get { return (double)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }
        public Color Color { get { return (Color)GetValue(ColorProperty); } set { SetValue(ColorProperty, value); } }
        public override bool IsEmpty => string.IsNullOrEmpty(Glyph);

        public override string ToString()
        {
            return "glyph:" + Glyph;
        }
    }

    [TypeConverter(typeof(WebViewSourceTypeConverter))]
    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(string url)
        {
            return new UrlWebViewSource { Url = url };
        }

        public static implicit operator WebViewSource(Uri url)
        {
            return new UrlWebViewSource { Url = url?.AbsoluteUri };
        }
    }

    public class WebViewSourceTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return new UrlWebViewSource { Url = value };
        }
    }

    public class UrlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(UrlWebViewSource), null);

        public string Url { get { return (string)GetValue(UrlProperty); } set { SetValue(UrlProperty, value); } }

        public override string ToString()
        {
            return Url;
        }
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlWebViewSource), null);
        public static readonly BindableProperty BaseUrlProperty = BindableProperty.Create(nameof(BaseUrl), typeof(string), typeof(HtmlWebViewSource), null);

        public string Html { get { return (string)GetValue(HtmlProperty); } set { SetValue(HtmlProperty, value); } }
        public string BaseUrl { get { return (string)GetValue(BaseUrlProperty); } set { SetValue(BaseUrlProperty, value); } }

        public override string ToString()
        {
            return "(html)";
        }
    }

    // A platform-dependent value; this phone is Android.
    [ContentProperty("Platforms")]
    public class OnPlatform<T>
    {
        private T _android;
        private T _ios;
        private bool _hasAndroid;

        public IList<On> Platforms { get; } = new List<On>();
        public T Default { get; set; }
        public T Android { get { return _android; } set { _android = value; _hasAndroid = true; } }
        public T iOS { get { return _ios; } set { _ios = value; } }
        public T WinPhone { get; set; }

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            foreach (On on in onPlatform.Platforms)
            {
                if (on.Platform != null && on.Platform.Contains(Device.RuntimePlatform))
                {
                    return (T)ValueConversion.Convert(on.Value, typeof(T));
                }
            }
            // With no matching entry, a set Android value wins over Default and iOS and WinPhone
            // are never read, whereas Xamarin.Forms picks among these values by
            // Device.RuntimePlatform.
            return onPlatform._hasAndroid ? onPlatform._android : onPlatform.Default;
        }
    }

    [ContentProperty("Value")]
    public class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            List<string> list = new List<string>();
            foreach (string part in (value ?? "").Split(','))
            {
                list.Add(part.Trim());
            }
            return list;
        }
    }

    public class OnIdiom<T>
    {
        public T Phone { get; set; }
        public T Tablet { get; set; }
        public T Desktop { get; set; }
        public T TV { get; set; }
        public T Watch { get; set; }
        public T Default { get; set; }

        public static implicit operator T(OnIdiom<T> onIdiom)
        {
            // Only Tablet or Phone can come out, with Phone for every other idiom; Xamarin.Forms
            // also returns Desktop, TV or Watch for those idioms and Default for unknown ones.
            return Device.Idiom == TargetIdiom.Tablet ? onIdiom.Tablet : onIdiom.Phone;
        }
    }
}
