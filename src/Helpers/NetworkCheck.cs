/*
 * True only when Xamarin.Essentials reports full internet access.
 */
using Xamarin.Essentials;

namespace TeldeVex.Helpers
{
    public static class NetworkCheck
    {
        public static bool IsInternet()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
