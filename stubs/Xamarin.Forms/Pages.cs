// Stand-in for Xamarin.Forms: pages, navigation (page stacks and the application's modal stack) and dialogs from pages.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    // Navigation as seen from a page: stack work goes to its NavigationPage, modal work to the application.
    public class NavigationProxy : INavigation
    {
        private readonly NavigationPage _navigationPage;

        public NavigationProxy(NavigationPage navigationPage)
        {
            _navigationPage = navigationPage;
        }

        private static Application App => Application.Current ?? throw new InvalidOperationException("There is no application.");

        public IReadOnlyList<Page> NavigationStack => _navigationPage != null ? _navigationPage.Stack : (IReadOnlyList<Page>)new List<Page>();
        public IReadOnlyList<Page> ModalStack => Application.Current != null ? Application.Current.Modals : (IReadOnlyList<Page>)new List<Page>();

        public void InsertPageBefore(Page page, Page before)
        {
            RequireStack().InsertPageBefore(page, before);
        }

        public void RemovePage(Page page)
        {
            RequireStack().RemovePage(page);
        }

        private NavigationPage RequireStack()
        {
            return _navigationPage ?? throw new InvalidOperationException("This page is not in a NavigationPage.");
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            return _navigationPage != null ? _navigationPage.PopAsync(animated) : App.PopModal();
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            return _navigationPage != null ? _navigationPage.PopToRootAsync(animated) : Task.CompletedTask;
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        // Without a NavigationPage the page is shown modally (the phone would refuse a stack push).
        public Task PushAsync(Page page, bool animated)
        {
            return _navigationPage != null ? _navigationPage.PushAsync(page, animated) : App.PushModal(page);
        }

        public Task<Page> PopModalAsync() => App.PopModal();
        public Task<Page> PopModalAsync(bool animated) => App.PopModal();
        public Task PushModalAsync(Page page) => App.PushModal(page);
        public Task PushModalAsync(Page page, bool animated) => App.PushModal(page);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        private readonly ObservableCollection<ToolbarItem> _toolbarItems = new ObservableCollection<ToolbarItem>();

        public Page()
        {
            _toolbarItems.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (ToolbarItem item in e.NewItems)
                    {
                        item.Parent = this;
                        SetInheritedBindingContext(item, BindingContext);
                    }
                }
            };
        }

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public ImageSource IconImageSource { get { return (ImageSource)GetValue(IconImageSourceProperty); } set { SetValue(IconImageSourceProperty, value); } }
        public FileImageSource Icon { get { return IconImageSource as FileImageSource; } set { IconImageSource = value; } }
        public ImageSource BackgroundImageSource { get { return (ImageSource)GetValue(BackgroundImageSourceProperty); } set { SetValue(BackgroundImageSourceProperty, value); } }
        public string BackgroundImage { get { return BackgroundImageSource?.ToString(); } set { BackgroundImageSource = value; } }
        public bool IsBusy { get { return (bool)GetValue(IsBusyProperty); } set { SetValue(IsBusyProperty, value); } }
        public Thickness Padding { get { return (Thickness)GetValue(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
        public IList<ToolbarItem> ToolbarItems => _toolbarItems;
        public bool HasAppeared { get; private set; }

        internal virtual INavigation OwnNavigation => null;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler LayoutChanged;

        protected override void OnBindingContextChanged()
        {
            foreach (ToolbarItem item in _toolbarItems)
            {
                SetInheritedBindingContext(item, BindingContext);
            }
            base.OnBindingContextChanged();
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual bool OnBackButtonPressed()
        {
            return false;
        }

        // The pages shown inside this one (a navigation page's top page, a tabbed page's current tab...).
        internal virtual IEnumerable<Page> ShownChildren => Enumerable.Empty<Page>();

        public void SendAppearing()
        {
            // the platform raises page events on the main thread
            if (!Internals.UiDispatcher.IsMainThread)
            {
                Internals.UiDispatcher.Post(SendAppearing);
                return;
            }
            if (HasAppeared)
            {
                return;
            }
            HasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            Application.Current?.OnPageAppearing(this);
            foreach (Page child in ShownChildren.ToList())
            {
                child.SendAppearing();
            }
        }

        public void SendDisappearing()
        {
            if (!Internals.UiDispatcher.IsMainThread)
            {
                Internals.UiDispatcher.Post(SendDisappearing);
                return;
            }
            if (!HasAppeared)
            {
                return;
            }
            HasAppeared = false;
            foreach (Page child in ShownChildren.ToList())
            {
                child.SendDisappearing();
            }
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            Application.Current?.OnPageDisappearing(this);
        }

        public bool SendBackButtonPressed()
        {
            return OnBackButtonPressed();
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Dialogs.Show(new DialogRequest { Kind = "alert", Title = title, Message = message, Buttons = new List<string> { cancel } });
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            List<string> buttons = new List<string>();
            if (accept != null)
            {
                buttons.Add(accept);
            }
            buttons.Add(cancel);
            string answer = await Dialogs.Show(new DialogRequest { Kind = "alert", Title = title, Message = message, Buttons = buttons });
            return accept != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            List<string> all = new List<string>();
            if (buttons != null)
            {
                all.AddRange(buttons.Where(b => b != null));
            }
            if (destruction != null)
            {
                all.Add(destruction);
            }
            if (cancel != null)
            {
                all.Add(cancel);
            }
            return Dialogs.Show(new DialogRequest { Kind = "actionsheet", Title = title, Buttons = all });
        }

        /// <summary>
        /// The flowDirection argument is ignored here, while Xamarin.Forms lays the sheet out in
        /// that direction.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, FlowDirection flowDirection, params string[] buttons)
        {
            return DisplayActionSheet(title, cancel, destruction, buttons);
        }

        /// <summary>
        /// Only title, message and the two button labels reach the dialog in this stub;
        /// placeholder, maxLength, keyboard and initialValue are ignored, while Xamarin.Forms
        /// applies them to the prompt's entry.
        /// </summary>
        public async Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel",
            string placeholder = null, int maxLength = -1, Keyboard keyboard = null, string initialValue = "")
        {
            string answer = await Dialogs.Show(new DialogRequest
            {
                Kind = "prompt",
                Title = title,
                Message = message,
                Buttons = new List<string> { accept, cancel },
            });
            return answer == null || answer == cancel ? null : answer;
        }

        /// <summary>
        /// This stub only raises LayoutChanged, whereas Xamarin.Forms lays out the page's children
        /// again at its current size.
        /// </summary>
        public void ForceLayout()
        {
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null);

        public ControlTemplate ControlTemplate { get { return (ControlTemplate)GetValue(ControlTemplateProperty); } set { SetValue(ControlTemplateProperty, value); } }
    }

    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));

        public View Content { get { return (View)GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        public override IEnumerable<Element> VisualChildren
        {
            get
            {
                if (Content != null)
                {
                    yield return Content;
                }
            }
        }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null);
        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), null);
        public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        private readonly List<Page> _stack = new List<Page>();
        private readonly NavigationProxy _navigation;

        public NavigationPage()
        {
            _navigation = new NavigationProxy(this);
        }

        public NavigationPage(Page root) : this()
        {
            PushPage(root);
        }

        public Color BarBackgroundColor { get { return (Color)GetValue(BarBackgroundColorProperty); } set { SetValue(BarBackgroundColorProperty, value); } }
        public Color BarTextColor { get { return (Color)GetValue(BarTextColorProperty); } set { SetValue(BarTextColorProperty, value); } }
        public Page CurrentPage => _stack.LastOrDefault();
        public Page RootPage => _stack.FirstOrDefault();
        internal IReadOnlyList<Page> Stack => _stack.ToList();
        internal override INavigation OwnNavigation => _navigation;
        internal override IEnumerable<Page> ShownChildren => CurrentPage == null ? Enumerable.Empty<Page>() : new[] { CurrentPage };
        public override IEnumerable<Element> VisualChildren => ShownChildren;

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);
        public static ImageSource GetTitleIconImageSource(BindableObject bindable) => (ImageSource)bindable.GetValue(TitleIconImageSourceProperty);
        public static void SetTitleIconImageSource(BindableObject bindable, ImageSource value) => bindable.SetValue(TitleIconImageSourceProperty, value);
        public static Color GetIconColor(BindableObject bindable) => (Color)bindable.GetValue(IconColorProperty);
        public static void SetIconColor(BindableObject bindable, Color value) => bindable.SetValue(IconColorProperty, value);

        private void PushPage(Page page)
        {
            _stack.Add(page);
            AddLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        public Task PushAsync(Page page)
        {
            return PushAsync(page, true);
        }

        /// <summary>
        /// The animated flag is ignored and the returned task is already complete in this stub,
        /// unlike Xamarin.Forms, where the task completes once the platform has finished the push.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            // Only this stack is checked here, so a page whose parent is another element is
            // accepted; Xamarin.Forms throws InvalidOperationException for any page that already
            // has a parent.
            if (_stack.Contains(page))
            {
                throw new InvalidOperationException("Page must not already have a parent.");
            }
            Page old = CurrentPage;
            bool shown = HasAppeared;
            if (shown)
            {
                old?.SendDisappearing();
            }
            PushPage(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            if (shown)
            {
                page.SendAppearing();
            }
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            return PopAsync(true);
        }

        public Task<Page> PopAsync(bool animated)
        {
            if (_stack.Count <= 1)
            {
                return Task.FromResult<Page>(null);
            }
            Page top = CurrentPage;
            bool shown = HasAppeared;
            if (shown)
            {
                top.SendDisappearing();
            }
            _stack.Remove(top);
            RemoveLogicalChild(top);
            OnPropertyChanged(nameof(CurrentPage));
            Popped?.Invoke(this, new NavigationEventArgs(top));
            if (shown)
            {
                CurrentPage?.SendAppearing();
            }
            return Task.FromResult(top);
        }

        public Task PopToRootAsync()
        {
            return PopToRootAsync(true);
        }

        public Task PopToRootAsync(bool animated)
        {
            if (_stack.Count <= 1)
            {
                return Task.CompletedTask;
            }
            Page top = CurrentPage;
            bool shown = HasAppeared;
            if (shown)
            {
                top.SendDisappearing();
            }
            foreach (Page page in _stack.Skip(1).ToList())
            {
                _stack.Remove(page);
                RemoveLogicalChild(page);
            }
            OnPropertyChanged(nameof(CurrentPage));
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            if (shown)
            {
                RootPage.SendAppearing();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A page that is already in the stack is inserted a second time in this stub;
        /// Xamarin.Forms throws ArgumentException for that case and for null arguments.
        /// </summary>
        internal void InsertPageBefore(Page page, Page before)
        {
            int index = _stack.IndexOf(before);
            if (index < 0)
            {
                throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            }
            _stack.Insert(index, page);
            AddLogicalChild(page);
        }

        /// <summary>
        /// A page that is not in the stack is ignored here, and removing a root that is also the
        /// current page does nothing because PopAsync returns null; Xamarin.Forms throws in both
        /// cases.
        /// </summary>
        internal void RemovePage(Page page)
        {
            if (page == CurrentPage)
            {
                PopAsync(false);
                return;
            }
            if (_stack.Remove(page))
            {
                RemoveLogicalChild(page);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed())
            {
                return true;
            }
            if (_stack.Count > 1)
            {
                PopAsync();
                return true;
            }
            return false;
        }
    }

    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page where T : Page
    {
        /// <summary>
        /// Setting SelectedItem only stores the value in this stub; in Xamarin.Forms it also makes
        /// the matching child the CurrentPage.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(MultiPage<>), null, BindingMode.TwoWay);

        private readonly ObservableCollection<T> _children = new ObservableCollection<T>();
        private T _current;

        protected MultiPage()
        {
            _children.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (T page in e.OldItems)
                    {
                        RemoveLogicalChild(page);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (T page in e.NewItems)
                    {
                        AddLogicalChild(page);
                    }
                }
                if (_current == null || !_children.Contains(_current))
                {
                    CurrentPage = _children.FirstOrDefault();
                }
            };
        }

        public IList<T> Children => _children;
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        internal override IEnumerable<Page> ShownChildren => _current == null ? Enumerable.Empty<Page>() : new Page[] { _current };
        public override IEnumerable<Element> VisualChildren => ShownChildren;

        public event EventHandler CurrentPageChanged;

        public T CurrentPage
        {
            get { return _current; }
            set
            {
                if (_current == value)
                {
                    return;
                }
                T old = _current;
                bool shown = HasAppeared;
                if (shown)
                {
                    old?.SendDisappearing();
                }
                OnPropertyChanging(nameof(CurrentPage));
                _current = value;
                OnPropertyChanged(nameof(CurrentPage));
                OnCurrentPageChanged();
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
                if (shown)
                {
                    value?.SendAppearing();
                }
            }
        }

        protected virtual void OnCurrentPageChanged()
        {
        }

        protected override bool OnBackButtonPressed()
        {
            return _current != null && _current.SendBackButtonPressed();
        }
    }

    public class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create(nameof(UnselectedTabColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public Color BarBackgroundColor { get { return (Color)GetValue(BarBackgroundColorProperty); } set { SetValue(BarBackgroundColorProperty, value); } }
        public Color BarTextColor { get { return (Color)GetValue(BarTextColorProperty); } set { SetValue(BarTextColorProperty, value); } }
        public Color SelectedTabColor { get { return (Color)GetValue(SelectedTabColorProperty); } set { SetValue(SelectedTabColorProperty, value); } }
        public Color UnselectedTabColor { get { return (Color)GetValue(UnselectedTabColorProperty); } set { SetValue(UnselectedTabColorProperty, value); } }
    }

    public class CarouselPage : MultiPage<ContentPage>
    {
    }

    public enum FlyoutLayoutBehavior { Default, Split, SplitOnLandscape, SplitOnPortrait, Popover }

    public enum MasterBehavior { Default, Split, SplitOnLandscape, SplitOnPortrait, Popover }

    public class FlyoutPage : Page
    {
        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false,
            propertyChanged: (b, o, n) => ((FlyoutPage)b).IsPresentedChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty IsGestureEnabledProperty = BindableProperty.Create(nameof(IsGestureEnabled), typeof(bool), typeof(FlyoutPage), true);

        private Page _flyout;
        private Page _detail;

        public bool IsPresented { get { return (bool)GetValue(IsPresentedProperty); } set { SetValue(IsPresentedProperty, value); } }
        public bool IsGestureEnabled { get { return (bool)GetValue(IsGestureEnabledProperty); } set { SetValue(IsGestureEnabledProperty, value); } }
        public FlyoutLayoutBehavior FlyoutLayoutBehavior { get; set; }
        /// <summary>
        /// These two are independent properties here; in Xamarin.Forms, MasterBehavior reads and
        /// writes the same value as FlyoutLayoutBehavior, so setting one changes the other.
        /// </summary>
        public MasterBehavior MasterBehavior { get; set; }

        public event EventHandler IsPresentedChanged;

        public Page Flyout
        {
            get { return _flyout; }
            // A flyout page without a Title is accepted in this stub, whereas Xamarin.Forms throws
            // InvalidOperationException when the new flyout's Title is null.
            set
            {
                ReplaceChild(_flyout, value);
                _flyout = value;
                OnPropertyChanged(nameof(Flyout));
                OnPropertyChanged("Master");
                if (HasAppeared)
                {
                    value?.SendAppearing();
                }
            }
        }

        public Page Detail
        {
            get { return _detail; }
            set
            {
                Page old = _detail;
                if (old == value)
                {
                    return;
                }
                bool shown = HasAppeared;
                if (shown)
                {
                    old?.SendDisappearing();
                }
                ReplaceChild(old, value);
                _detail = value;
                OnPropertyChanged(nameof(Detail));
                if (shown)
                {
                    value?.SendAppearing();
                }
            }
        }

        internal override IEnumerable<Page> ShownChildren => new[] { _flyout, _detail }.Where(p => p != null);

        // The renderer shows the detail, or the flyout while it is presented.
        public override IEnumerable<Element> VisualChildren
        {
            get
            {
                Page shown = IsPresented ? _flyout : _detail;
                if (shown != null)
                {
                    yield return shown;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (IsPresented)
            {
                IsPresented = false;
                return true;
            }
            return _detail != null && _detail.SendBackButtonPressed();
        }

        /// <summary>
        /// This stub always returns true; Xamarin.Forms returns false when the layout behaviour
        /// shows flyout and detail side by side.
        /// </summary>
        public virtual bool ShouldShowToolbarButton()
        {
            return true;
        }
    }

    public class MasterDetailPage : FlyoutPage
    {
        public Page Master { get { return Flyout; } set { Flyout = value; } }
    }
}
