// Stand-in for Rg.Plugins.Popup: a popup page is shown as a modal page of Application.Current.MainPage.Navigation, so the
// modal stack is the popup stack; the page beneath stays shown (no Disappearing/Appearing); the animations are plain settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
    }

    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// CloseWhenBackgroundIsClicked and HasSystemPadding are stored but never acted on here,
        /// while Rg.Plugins.Popup closes the popup on a background tap and pads it for the system
        /// bars.
        /// </summary>
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty HasSystemPaddingProperty = BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), new ScaleAnimation());

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        protected internal virtual void OnAppearingAnimationBegin()
        {
        }

        protected internal virtual void OnAppearingAnimationEnd()
        {
        }

        protected internal virtual void OnDisappearingAnimationBegin()
        {
        }

        protected internal virtual void OnDisappearingAnimationEnd()
        {
        }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new ModalPopupNavigation();

        class ModalPopupNavigation : IPopupNavigation
        {
            static Application App => Application.Current?.MainPage != null ? Application.Current : throw new InvalidOperationException("The application has no main page to show a popup on.");

            static INavigation Navigation => App.MainPage.Navigation;

            public IReadOnlyList<PopupPage> PopupStack => Application.Current?.MainPage?.Navigation.ModalStack.OfType<PopupPage>().ToList() ?? new List<PopupPage>();

            /// <summary>
            /// The animate flag and the page's Animation are ignored: the page goes onto the modal
            /// stack unanimated, and the Begin and End hooks run back to back around the push.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true) => MainThread.InvokeOnMainThreadAsync(async () =>
            {
                if (PopupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                }
                page.OnAppearingAnimationBegin();
                await App.PushModal(page, false);
                page.OnAppearingAnimationEnd();
            });

            public Task PopAsync(bool animate = true) => MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var top = PopupStack.LastOrDefault() ?? throw new IndexOutOfRangeException("No Page in PopupStack");
                await Remove(top, animate);
            });

            public Task PopAllAsync(bool animate = true) => MainThread.InvokeOnMainThreadAsync(async () =>
            {
                if (PopupStack.Count == 0)
                {
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                }
                foreach (var page in PopupStack.Reverse())
                {
                    await Remove(page, animate);
                }
            });

            public Task RemovePageAsync(PopupPage page, bool animate = true) => MainThread.InvokeOnMainThreadAsync(async () =>
            {
                if (!PopupStack.Contains(page))
                {
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                }
                await Remove(page, animate);
            });

            // A popup leaves the modal stack from the top; one covered by another modal page cannot be removed.
            static async Task Remove(PopupPage page, bool animate)
            {
                // Rg.Plugins.Popup can remove a popup from anywhere in its stack, while here
                // RemovePageAsync and PopAllAsync fail when any modal page sits above it.
                if (Navigation.ModalStack.LastOrDefault() != page)
                {
                    throw new InvalidOperationException("The popup is covered by another modal page.");
                }
                page.OnDisappearingAnimationBegin();
                await Navigation.PopModalAsync(animate);
                page.OnDisappearingAnimationEnd();
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) => PopupNavigation.Instance.PopAsync(animate);
    }
}
