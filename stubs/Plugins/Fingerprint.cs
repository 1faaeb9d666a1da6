// Stand-in for Plugin.Fingerprint: biometrics are available; authenticating shows an "alert" dialog whose accept button
// authenticates and whose cancel button cancels.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAvailability
    {
        Available,
        NoImplementation,
        NoApi,
        NoPermission,
        NoSensor,
        NoFingerprint,
        Unknown,
        Denied
    }

    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        FallbackRequested,
        Failed,
        Canceled,
        TooManyAttempts,
        UnknownError,
        NotAvailable,
        Denied
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        public string CancelTitle { get; set; }
        public string FallbackTitle { get; set; }
        public bool AllowAlternativeAuthentication { get; set; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}

namespace Plugin.Fingerprint
{
    using Plugin.Fingerprint.Abstractions;

    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new DeviceFingerprint();

        class DeviceFingerprint : IFingerprint
        {
            /// <summary>
            /// Availability is fixed at true and Available here, whatever the device; the plugin
            /// asks the platform about the sensor and enrollment.
            /// </summary>
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(true);

            public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(FingerprintAvailability.Available);

            /// <summary>
            /// Shows an app dialog instead of the system biometric prompt. It ignores
            /// FallbackTitle, AllowAlternativeAuthentication and the cancellation token, and any
            /// answer other than the accept button gives Canceled.
            /// </summary>
            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration config, CancellationToken cancellationToken = default)
            {
                const string accept = "Authenticate";
                var cancel = string.IsNullOrEmpty(config.CancelTitle) ? "Cancel" : config.CancelTitle;
                var answer = await Dialogs.Show(new DialogRequest
                {
                    Kind = "alert",
                    Title = config.Title,
                    Message = config.Reason,
                    Buttons = new List<string> { accept, cancel }
                });
                if (answer == accept)
                {
                    return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Succeeded };
                }
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled, ErrorMessage = "Authentication canceled" };
            }
        }
    }
}
