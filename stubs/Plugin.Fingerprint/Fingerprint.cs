// Stand-in for Plugin.Fingerprint: the phone's fingerprint/face sensor. By default there is none, so
// IsAvailableAsync answers false and AuthenticateAsync fails; a test sets
// CrossFingerprint.Current.Available (a sensor is there) and Recognized (the next touch is the owner's).
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    /// <summary>
    /// Answers IsAvailableAsync and AuthenticateAsync from the settable Available and Recognized,
    /// which the plugin's CrossFingerprint.Current does not expose; the statuses also lack the
    /// plugin's cancel, fallback and too-many-attempts outcomes.
    /// </summary>
    public enum FingerprintAuthenticationResultStatus
    {
        Succeeded,
        Failed,
        NotAvailable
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
    }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }

        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}

namespace Plugin.Fingerprint
{
    public class DeviceFingerprint : IFingerprint
    {
        public bool Available { get; set; }

        public bool Recognized { get; set; }

        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(Available);

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
        {
            var status = !Available ? FingerprintAuthenticationResultStatus.NotAvailable
                : Recognized ? FingerprintAuthenticationResultStatus.Succeeded
                : FingerprintAuthenticationResultStatus.Failed;
            return Task.FromResult(new FingerprintAuthenticationResult { Status = status });
        }
    }

    public static class CrossFingerprint
    {
        public static DeviceFingerprint Current { get; } = new DeviceFingerprint();
    }
}
