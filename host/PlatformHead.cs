/*
 * Boots the app on this host in a fixed order: it records and creates the data folder and
 * publishes it as JALDEZO_DATA, normalises the server address into Settings, installs the UI
 * dispatcher, registers the platform services with DependencyService, builds the App and runs the
 * dispatcher until idle before returning it. The host's service classes read DataFolder, so Start
 * must run before any of them is used.
 */
using System;
using System.IO;
using JaldeZo.Helpers;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.Host
{
    /// <summary>
    /// The platform head: points the app at the server, keeps its data in one folder, registers the platform
    /// services and creates the App on the calling thread, which becomes the UI thread.
    /// </summary>
    public static class PlatformHead
    {
        public static string DataFolder { get; private set; }

        public static App Start(string serverAddress, string dataFolder)
        {
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            Environment.SetEnvironmentVariable("JALDEZO_DATA", dataFolder);
            Settings.ServerAddress = serverAddress.EndsWith("/") ? serverAddress : serverAddress + "/";
            UiDispatcher.Install();
            // Registered before the App is constructed, so DependencyService lookups made while it
            // is built already resolve.
            DependencyService.Register<Abstractions.IAppVersion, AppVersion>();
            DependencyService.Register<IProgressInterface, ProgressLoader>();
            DependencyService.Register<Interfaces.IStatusBarChangeColor, StatusBar>();
            DependencyService.Register<Interfaces.ITextToSpeech, TextToSpeech>();
            DependencyService.Register<Interfaces.IMessage, Message>();
            DependencyService.Register<Interfaces.IViewPDF, ViewPDF>();
            DependencyService.Register<Interfaces.IDataManager, DataManagerConnection>();
            DependencyService.Register<DependencyServices.ICommonUtils, DeviceUtils>();
            DependencyService.Register<UAEPass.IUAEPassAuthentication, UAEPassAuthentication>();
            DependencyService.Register<DependencyServices.IClearWebCookies, ClearWebCookies>();
            var app = new App(new PlatformInitializer());
            UiDispatcher.RunUntilIdle();
            return app;
        }

        class PlatformInitializer : IPlatformInitializer
        {
            /// <summary>
            /// Left empty: the Prism container gets no platform types here, and the platform
            /// services reach the app through DependencyService instead.
            /// </summary>
            public void RegisterTypes(IContainerRegistry containerRegistry)
            {
            }
        }
    }
}
