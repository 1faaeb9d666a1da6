// Stand-in for Plugin.Permissions: every permission is granted.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Calendar,
        Camera,
        Contacts,
        Location,
        LocationAlways,
        LocationWhenInUse,
        MediaLibrary,
        Microphone,
        Phone,
        Photos,
        Reminders,
        Sensors,
        Sms,
        Storage,
        Speech
    }

    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : Plugin.Permissions.BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : Plugin.Permissions.BasePermission, new();
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }

        public Task<PermissionStatus> CheckPermissionStatusAsync() => CrossPermissions.Current.CheckPermissionStatusAsync(Permission);

        public async Task<PermissionStatus> RequestPermissionAsync() => (await CrossPermissions.Current.RequestPermissionsAsync(Permission))[Permission];
    }

    public class CameraPermission : BasePermission
    {
        public CameraPermission() : base(Permission.Camera) { }
    }

    public class MediaLibraryPermission : BasePermission
    {
        public MediaLibraryPermission() : base(Permission.MediaLibrary) { }
    }

    public class MicrophonePermission : BasePermission
    {
        public MicrophonePermission() : base(Permission.Microphone) { }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base(Permission.Storage) { }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new DevicePermissions();

        class DevicePermissions : IPermissions
        {
            /// <summary>
            /// Always Granted, with no platform check or prompt; the plugin reports the device's
            /// real state.
            /// </summary>
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

            public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() => new T().CheckPermissionStatusAsync();

            public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new() => new T().RequestPermissionAsync();

            /// <summary>
            /// Grants each requested permission without asking the user, unlike the plugin, which
            /// shows the system prompt.
            /// </summary>
            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var results = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                {
                    results[permission] = PermissionStatus.Granted;
                }
                return Task.FromResult(results);
            }

            public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);

            /// <summary>
            /// Only writes a line to the console and returns true, while the plugin opens the app's
            /// page in the system settings.
            /// </summary>
            public bool OpenAppSettings()
            {
                Console.WriteLine("[device] open the app's settings");
                return true;
            }
        }
    }
}
