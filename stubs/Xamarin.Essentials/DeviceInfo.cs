// Stand-in for Xamarin.Essentials' DeviceInfo, AppInfo, Connectivity and Vibration: a plain phone
// (Android 10, on the internet). A test may set what the device answers.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        /// <summary>
        /// Only three platforms exist here; Xamarin.Essentials also defines UWP, tvOS, watchOS,
        /// Tizen and macOS.
        /// </summary>
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
        public static Version Version { get; set; } = new Version(10, 0);
        public static string Model { get; set; } = "Phone";
    }

    public static class AppInfo
    {
        public static string PackageName { get; set; } = "com.example.app";
        public static string VersionString { get; set; } = "1.0";

        // There is no settings screen to open here.
        public static void ShowSettingsUI()
        {
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        /// <summary>
        /// Read from the OS and read-only in Xamarin.Essentials, which also raises
        /// ConnectivityChanged; here no such event exists.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    // There is no motor to run here.
    public static class Vibration
    {
        public static void Vibrate()
        {
        }
    }
}
