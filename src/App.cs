/*
 * Application entry point: the constructor loads its XAML, starts the startup-check chain without
 * waiting for it, and then starts AppCenter with crash reporting. The chain runs the maintenance
 * check and then the login check, and builds the root pages only if both return true. A successful
 * login navigates to MainPage itself and returns false, so root pages are not built over it.
 * OnStart separately requests six runtime permissions one after another.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using JaldeZo.Services;
using JaldeZo.Views;
using Prism;
using Prism.Ioc;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo
{
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            InitializeComponent();

            // RunStartupChecks is async void, so the constructor does not wait for it: AppCenter
            // starts before the checks finish, and exceptions inside it do not reach this caller.
            RunStartupChecks();


            AppCenter.Start("ios={your-ios-app-secret};" +
                           "android=", typeof(Crashes));


        }
        private async void RunStartupChecks()
        {
            var checkMaintenance = await CheckMaintenenc();

            // A false maintenance result stops the chain here, so neither the login check nor the
            // root pages run.
            if (checkMaintenance)
            {
                var checkLogin = await CheckLogin();

                // True means the user was not sent to MainPage, so the default root pages are
                // built instead.
                if (checkLogin)
                    InitRootPages();

            }
        }

        private async Task<bool> CheckLogin()
        {
            var IsConnected = await CrossServices.connectionivityService.IsConnected(2);
            // When offline, the login check is skipped and true is returned, which leads to the
            // root pages.
            if (IsConnected == true)
            {
                string result = UserUtils.loginService();
                if (result == "Success")
                {
                    await NavigationService.NavigateAsync("MainPage");

                    // False tells RunStartupChecks not to build root pages on top of MainPage.
                    return false;

                }
                else if (result == "Logged-out")
                {
                    var logout = UserUtils.logout();
                    return true;

                }
                else if (result == "Password-Changed")
                {
                    UserUtils.logout();

                    return true;
                }
                else
                {
                    // Any other result string, including unexpected ones, logs out and returns
                    // true, the same as the two named cases.
                    var logout = UserUtils.logout();
                    return true;
                }
            }
            return true;
        }

        protected override async void OnStart()
        {
            // Both branches await the same six permission prompts in sequence, and neither branch
            // reads the bool results. Only this branch, taken when Installation is non-zero and
            // the code runs on the main thread, sets Installation to 0.
            if (JaldeZo.Enum.DeviceType.Installation != 0 && Xamarin.Essentials.MainThread.IsMainThread)
            {

                bool responseLocationAlways = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.LocationAlways);
                bool responseLocationWhenInUse = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.LocationWhenInUse);
                bool responseCamera = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                bool responsePhotos = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.Photos);
                bool responseMedia = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.MediaLibrary);
                bool responseStorage = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                JaldeZo.Enum.DeviceType.Installation = 0;    
            }
            else
            {
                bool responseLocationAlways = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.LocationAlways);
                bool responseLocationWhenInUse = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.LocationWhenInUse);
                bool responseCamera = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                bool responsePhotos = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.Photos);
                bool responseMedia = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.MediaLibrary);
                bool responseStorage = await CrossServices.permissionService.RequestPermissionAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            }
            
        }
    }
}
