// Stand-in for Xamarin.Forms: the application (main page, modal stack, resources, properties, lifecycle).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the Xamarin.Forms application: one current instance, a main page under a stack of
    /// modal pages whose top page is the only visual child, resources pushed to open pages on
    /// change, a properties dictionary and lifecycle hooks.
    /// </summary>
    public enum OSAppTheme { Unspecified, Light, Dark }

    public class AppThemeChangedEventArgs : EventArgs
    {
        public AppThemeChangedEventArgs(OSAppTheme appTheme)
        {
            RequestedTheme = appTheme;
        }

        public OSAppTheme RequestedTheme { get; }
    }

    public class Application : Element
    {
        private static Application _current;
        private readonly List<Page> _modals = new List<Page>();
        private ResourceDictionary _resources;
        private Page _mainPage;

        public Application()
        {
            _current = this;
            NavigationProxy = new NavigationProxy(null);
            MessagingCenter.Clear();
        }

        public static Application Current
        {
            get { return _current; }
            set { _current = value; }
        }

        internal NavigationProxy NavigationProxy { get; }
        internal IReadOnlyList<Page> Modals => _modals.ToList();
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        /// <summary>
        /// With UserAppTheme left Unspecified this stub always reports Light, whereas Xamarin.Forms
        /// then reports the theme the device is using.
        /// </summary>
        public OSAppTheme RequestedTheme => UserAppTheme == OSAppTheme.Unspecified ? OSAppTheme.Light : UserAppTheme;
        public OSAppTheme UserAppTheme { get; set; }

        public event EventHandler<Page> PageAppearing;
        public event EventHandler<Page> PageDisappearing;
        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;
        public event EventHandler<AppThemeChangedEventArgs> RequestedThemeChanged;

        internal bool HasResources => _resources != null;

        public ResourceDictionary Resources
        {
            get { return _resources ?? (_resources = new ResourceDictionary()); }
            set
            {
                _resources = value;
                Element.ResourceChanged(null);
                _mainPage?.RefreshResources();
                foreach (Page modal in _modals)
                {
                    modal.RefreshResources();
                }
            }
        }

        internal override ResourceDictionary LocalResources => _resources;

        public Page MainPage
        {
            get { return _mainPage; }
            set
            {
                if (_mainPage == value)
                {
                    return;
                }
                Page old = _mainPage;
                if (old != null)
                {
                    if (_modals.Count == 0)
                    {
                        old.SendDisappearing();
                    }
                    RemoveLogicalChild(old);
                }
                _mainPage = value;
                if (value != null)
                {
                    AddLogicalChild(value);
                }
                OnPropertyChanged(nameof(MainPage));
                if (value != null && _modals.Count == 0)
                {
                    value.SendAppearing();
                }
            }
        }

        public override IEnumerable<Element> VisualChildren
        {
            get
            {
                Page top = _modals.LastOrDefault() ?? _mainPage;
                if (top != null)
                {
                    yield return top;
                }
            }
        }

        // The page on top: the last modal page, else the main page.
        public Page TopPage => _modals.LastOrDefault() ?? _mainPage;

        internal Task PushModal(Page page) => PushModal(page, true);

        // A page that doesn't cover the one beneath (a popup) leaves it shown: it neither disappears now nor appears again when the popup closes.
        public Task PushModal(Page page, bool covers)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            Page old = covers ? TopPage : null;
            old?.SendDisappearing();
            _modals.Add(page);
            AddLogicalChild(page);
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
            page.SendAppearing();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            if (_modals.Count == 0)
            {
                return Task.FromException<Page>(new InvalidOperationException("PopModalAsync failed because modal stack is currently empty."));
            }
            Page top = _modals[_modals.Count - 1];
            top.SendDisappearing();
            _modals.RemoveAt(_modals.Count - 1);
            RemoveLogicalChild(top);
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(top));
            TopPage?.SendAppearing();
            return Task.FromResult(top);
        }

        // The device's back button: the top page handles it, else a modal page is closed; false means the app would close.
        public bool SendBackButtonPressed()
        {
            Page top = TopPage;
            if (top == null)
            {
                return false;
            }
            if (top.SendBackButtonPressed())
            {
                return true;
            }
            if (_modals.Count > 0)
            {
                PopModal();
                return true;
            }
            return false;
        }

        internal void OnPageAppearing(Page page)
        {
            PageAppearing?.Invoke(this, page);
        }

        internal void OnPageDisappearing(Page page)
        {
            PageDisappearing?.Invoke(this, page);
        }

        /// <summary>
        /// Returns a finished task without storing Properties anywhere, unlike Xamarin.Forms, which
        /// saves the dictionary to the platform's storage so its values are there again after a
        /// restart.
        /// </summary>
        public Task SavePropertiesAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnAppLinkRequestReceived(Uri uri)
        {
        }

        public void SendStart()
        {
            OnStart();
        }

        public void SendSleep()
        {
            OnSleep();
        }

        public void SendResume()
        {
            OnResume();
        }

        public void SendAppLinkRequestReceived(Uri uri)
        {
            OnAppLinkRequestReceived(uri);
        }

        public new IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, Application>(this);
        }
    }
}
