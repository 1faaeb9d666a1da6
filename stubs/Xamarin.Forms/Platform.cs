// Stand-in for Xamarin.Forms: platform-specific configuration (the calls are accepted and change nothing on this screen).
using System;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    public interface IConfigPlatform
    {
    }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    internal sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element)
        {
            Element = element;
        }

        public TElement Element { get; }
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform
    {
    }

    public sealed class iOS : IConfigPlatform
    {
    }

    public sealed class Tizen : IConfigPlatform
    {
    }

    public sealed class Windows : IConfigPlatform
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsElement = Xamarin.Forms.Application;

    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }

    public static class Application
    {
        public static readonly BindableProperty WindowSoftInputModeAdjustProperty = BindableProperty.Create("WindowSoftInputModeAdjust",
            typeof(WindowSoftInputModeAdjust), typeof(FormsElement), WindowSoftInputModeAdjust.Pan);

        public static WindowSoftInputModeAdjust GetWindowSoftInputModeAdjust(BindableObject element)
        {
            return (WindowSoftInputModeAdjust)element.GetValue(WindowSoftInputModeAdjustProperty);
        }

        public static void SetWindowSoftInputModeAdjust(BindableObject element, WindowSoftInputModeAdjust value)
        {
            element.SetValue(WindowSoftInputModeAdjustProperty, value);
        }

        public static IPlatformElementConfiguration<PlatformConfiguration.Android, FormsElement> UseWindowSoftInputModeAdjust(
            this IPlatformElementConfiguration<PlatformConfiguration.Android, FormsElement> config, WindowSoftInputModeAdjust value)
        {
            SetWindowSoftInputModeAdjust(config.Element, value);
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class NavigationPage
    {
        public static readonly BindableProperty IsNavigationBarTranslucentProperty = BindableProperty.Create("IsNavigationBarTranslucent",
            typeof(bool), typeof(Xamarin.Forms.NavigationPage), false);

        public static bool GetIsNavigationBarTranslucent(this IPlatformElementConfiguration<PlatformConfiguration.iOS, Element> config)
        {
            return (bool)config.Element.GetValue(IsNavigationBarTranslucentProperty);
        }

        public static IPlatformElementConfiguration<PlatformConfiguration.iOS, Element> SetIsNavigationBarTranslucent(
            this IPlatformElementConfiguration<PlatformConfiguration.iOS, Element> config, bool value)
        {
            config.Element.SetValue(IsNavigationBarTranslucentProperty, value);
            return config;
        }
    }

    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Xamarin.Forms.Page), false);

        public static IPlatformElementConfiguration<PlatformConfiguration.iOS, Xamarin.Forms.Page> SetUseSafeArea(
            this IPlatformElementConfiguration<PlatformConfiguration.iOS, Xamarin.Forms.Page> config, bool value)
        {
            config.Element.SetValue(UseSafeAreaProperty, value);
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.TizenSpecific
{
    public static class VisualElement
    {
        public static readonly BindableProperty IsFocusAllowedProperty = BindableProperty.Create("IsFocusAllowed", typeof(bool?), typeof(Xamarin.Forms.VisualElement), null);
    }
}
