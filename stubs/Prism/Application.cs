// Stand-in for Prism.Forms' PrismApplicationBase and Prism.Unity.Forms' PrismApplication.
using System;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.AppModel
{
    public interface IApplicationLifecycleAware
    {
        void OnResume();
        void OnSleep();
    }
}

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        readonly IPlatformInitializer _platformInitializer;
        IContainerExtension _container;

        protected PrismApplicationBase() : this(null)
        {
        }

        // As in Prism, the whole start (container, registrations, OnInitialized) runs from the constructor.
        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            _platformInitializer = platformInitializer;
            InitializeInternal();
        }

        public IContainerProvider Container => _container;

        protected INavigationService NavigationService { get; set; }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        protected virtual void InitializeInternal()
        {
            _container = CreateContainerExtension();
            IContainerExtension container = _container;
            // View models come straight from the container here, so they all share one navigation
            // service. Prism gives each view model a navigation service bound to its own page.
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => container.Resolve(type));
            RegisterRequiredTypes(container);
            _platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = container.Resolve<INavigationService>();
            OnInitialized();
        }

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            var navigationService = new PageNavigationService(_container);
            containerRegistry.RegisterInstance<IContainerExtension>(_container);
            containerRegistry.RegisterInstance<IContainerProvider>(_container);
            containerRegistry.RegisterInstance<IContainerRegistry>(_container);
            containerRegistry.RegisterInstance(navigationService);
            containerRegistry.RegisterInstance<INavigationService>(navigationService);
            containerRegistry.RegisterInstance<IPageDialogService>(new PageDialogService());
        }

        protected override void OnResume()
        {
            base.OnResume();
            // This stub notifies every page on the top page's path. Prism notifies only the
            // current page and its view model.
            PageUtilities.Invoke<IApplicationLifecycleAware>(PageUtilities.Path(PageUtilities.GetTopPage()), a => a.OnResume());
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            PageUtilities.Invoke<IApplicationLifecycleAware>(PageUtilities.Path(PageUtilities.GetTopPage()), a => a.OnSleep());
        }
    }
}

namespace Prism.Unity
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication() : this(null)
        {
        }

        protected PrismApplication(IPlatformInitializer platformInitializer) : base(platformInitializer)
        {
        }

        protected override IContainerExtension CreateContainerExtension()
        {
            return new UnityContainerExtension();
        }
    }
}
