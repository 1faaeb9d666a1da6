// Stand-in for Prism.Forms navigation: parameters, aware interfaces and the page navigation service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        int Count { get; }
        object this[string key] { get; }
    }

    /// <summary>
    /// This stub has only Add, Count, the indexer and enumeration. Prism's NavigationParameters
    /// also offer ContainsKey, GetValue&lt;T&gt;, TryGetValue and GetValues.
    /// </summary>
    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        // "k=v&k2=v2", as written after '?' in a navigation segment.
        public NavigationParameters(string query)
        {
            foreach (string pair in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : null);
            }
        }

        public int Count => _entries.Count;

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    // Page names given to RegisterForNavigation.
    internal static class PageNavigationRegistry
    {
        static readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType)
        {
            _pages[name] = pageType;
        }

        public static Type GetPageType(string name)
        {
            return _pages.TryGetValue(name, out Type type) ? type : null;
        }
    }

    // Works on Application.Current.MainPage (and its modal stack), so it needs no page of its own.
    public class PageNavigationService : INavigationService
    {
        readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return Run(() => Navigate(name, parameters ?? new NavigationParameters(), useModalNavigation, animated));
        }

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            // On Unix "/Name" with UriKind.Absolute becomes file:///Name; any absolute uri means absolute navigation.
            string path = uri == null ? null : uri.IsAbsoluteUri ? uri.AbsolutePath + uri.Query : uri.OriginalString;
            return NavigateAsync(path, parameters, useModalNavigation, animated);
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return Run(() => GoBack(parameters ?? new NavigationParameters(), useModalNavigation, animated));
        }

        static async Task<INavigationResult> Run(Func<Task> work)
        {
            try
            {
                if (UiDispatcher.IsMainThread)
                {
                    await work();
                }
                else
                {
                    var done = new TaskCompletionSource<bool>();
                    UiDispatcher.Post(async () =>
                    {
                        try
                        {
                            await work();
                            done.SetResult(true);
                        }
                        catch (Exception ex)
                        {
                            done.SetException(ex);
                        }
                    });
                    await done.Task;
                }
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        async Task Navigate(string path, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            string[] segments = (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
            {
                throw new ArgumentException("Nothing to navigate to: '" + path + "'.");
            }
            bool absolute = path.StartsWith("/");
            Application app = Application.Current;
            List<Page> from = PageUtilities.Path(PageUtilities.GetTopPage()).ToList();
            PageUtilities.GetCurrentPage(out NavigationPage host);
            if (useModalNavigation == true)
            {
                host = null;
            }

            var created = new List<(Page Page, INavigationParameters Parameters)>();
            foreach (string segment in segments)
            {
                int q = segment.IndexOf('?');
                // Unlike Prism, no navigation mode entry is added to these parameters, so a view
                // model cannot tell new navigation from going back.
                var segmentParameters = new NavigationParameters(q < 0 ? null : segment.Substring(q + 1));
                foreach (KeyValuePair<string, object> entry in parameters)
                {
                    segmentParameters.Add(entry.Key, entry.Value);
                }
                Page page = CreatePage(q < 0 ? segment : segment.Substring(0, q));
                created.Add((page, segmentParameters));
            }
            for (int i = 0; i < created.Count; i++)
            {
                INavigationParameters p = created[i].Parameters;
                PageUtilities.Invoke<INavigatingAware>(Targets(created, i), a => a.OnNavigatingTo(p));
            }

            // Unlike Prism, the page being left is not asked through IConfirmNavigation whether it
            // may be left.
            var removed = new List<Page>();
            for (int i = 0; i < created.Count; i++)
            {
                Page page = created[i].Page;
                if (i == 0 && (absolute || app.MainPage == null))
                {
                    if (app.MainPage != null)
                    {
                        INavigation old = app.MainPage.Navigation;
                        removed.AddRange(old.ModalStack.Reverse());
                        while (old.ModalStack.Count > 0)
                        {
                            await old.PopModalAsync(false);
                        }
                        removed.Add(app.MainPage);
                    }
                    app.MainPage = page;
                    host = null;
                }
                else if (host != null && !(page is NavigationPage))
                {
                    await host.PushAsync(page, animated);
                }
                else
                {
                    await app.MainPage.Navigation.PushModalAsync(page, animated);
                    host = null;
                }
                if (page is NavigationPage navigationPage)
                {
                    host = navigationPage;
                }
            }

            PageUtilities.Invoke<INavigatedAware>(from, a => a.OnNavigatedFrom(parameters));
            foreach (Page page in removed)
            {
                PageUtilities.DestroyPage(page);
            }
            for (int i = 0; i < created.Count; i++)
            {
                INavigationParameters p = created[i].Parameters;
                PageUtilities.Invoke<INavigatedAware>(Targets(created, i), a => a.OnNavigatedTo(p));
            }
        }

        // The created page, and for the last one also the pages it shows (tab, navigation root) that were not created here.
        static IEnumerable<Page> Targets(List<(Page Page, INavigationParameters Parameters)> created, int index)
        {
            Page page = created[index].Page;
            return index < created.Count - 1 ? new[] { page } : PageUtilities.Path(page);
        }

        Page CreatePage(string name)
        {
            Type type = PageNavigationRegistry.GetPageType(name)
                ?? throw new InvalidOperationException("No page is registered for navigation with the name '" + name + "'.");
            // Here a page with a parameterless constructor is built directly and skips the
            // container. Prism resolves every page from the container by its registered name.
            object page = type.GetConstructor(Type.EmptyTypes) != null || _container == null
                ? Activator.CreateInstance(type)
                : _container.Resolve(type);
            ViewModelLocator.Autowire((Page)page);
            return (Page)page;
        }

        async Task GoBack(INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            Page main = Application.Current?.MainPage ?? throw new InvalidOperationException("There is no page to go back from.");
            PageUtilities.GetCurrentPage(out NavigationPage host);
            Page removed;
            List<Page> leaving = PageUtilities.Path(PageUtilities.GetTopPage()).ToList();
            // No IConfirmNavigation or IConfirmNavigationAsync check runs here, so a page cannot
            // veto going back as it can in Prism.
            if (useModalNavigation != true && host != null && host.Navigation.NavigationStack.Count > 1)
            {
                removed = host.CurrentPage;
                await host.PopAsync(animated);
            }
            else if (main.Navigation.ModalStack.Count > 0)
            {
                removed = main.Navigation.ModalStack.Last();
                await main.Navigation.PopModalAsync(animated);
            }
            else
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }
            PageUtilities.Invoke<INavigatedAware>(leaving.SkipWhile(p => p != removed), a => a.OnNavigatedFrom(parameters));
            PageUtilities.DestroyPage(removed);
            PageUtilities.Invoke<INavigatedAware>(PageUtilities.Path(PageUtilities.GetTopPage()), a => a.OnNavigatedTo(parameters));
        }
    }
}

namespace Prism.Common
{
    using Prism.Navigation;

    public static class PageUtilities
    {
        // The last modal page, else the application's main page.
        public static Page GetTopPage()
        {
            Page main = Application.Current?.MainPage;
            if (main == null)
            {
                return null;
            }
            IReadOnlyList<Page> modals = main.Navigation.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : main;
        }

        // The page the user sees, and the navigation page holding it (if any).
        public static Page GetCurrentPage(out NavigationPage host)
        {
            host = null;
            Page page = null;
            foreach (Page p in Path(GetTopPage()))
            {
                page = p;
                if (p is NavigationPage navigationPage)
                {
                    host = navigationPage;
                }
            }
            return page;
        }

        // A page and, going down, the page each container shows: navigation current page, selected tab, detail.
        public static IEnumerable<Page> Path(Page page)
        {
            while (page != null)
            {
                yield return page;
                page = page is NavigationPage n ? n.CurrentPage
                    : page is TabbedPage t ? t.CurrentPage
                    : page is FlyoutPage f ? f.Detail
                    : null;
            }
        }

        // Calls action on each page that implements T and on each page's view model that does.
        public static void Invoke<T>(IEnumerable<Page> pages, Action<T> action) where T : class
        {
            foreach (Page page in pages.ToList())
            {
                if (page is T aware)
                {
                    action(aware);
                }
                if (page.BindingContext is T model && !ReferenceEquals(model, page))
                {
                    action(model);
                }
            }
        }

        // Destroy() on a removed page, everything it holds, and their view models.
        public static void DestroyPage(Page page)
        {
            if (page == null)
            {
                return;
            }
            IEnumerable<Page> children = page is NavigationPage n ? n.Navigation.NavigationStack.Reverse()
                : page is TabbedPage t ? t.Children
                : page is FlyoutPage f ? new[] { f.Flyout, f.Detail }
                : Enumerable.Empty<Page>();
            foreach (Page child in children.ToList())
            {
                DestroyPage(child);
            }
            Invoke<IDestructible>(new[] { page }, d => d.Destroy());
        }
    }
}
