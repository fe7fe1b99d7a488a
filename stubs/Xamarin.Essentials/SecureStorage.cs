// Stand-in for Xamarin.Essentials' SecureStorage: the phone's keychain/keystore; the values are kept in memory for the process.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            lock (_values)
            {
                return Task.FromResult(_values.TryGetValue(key, out var value) ? value : null);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (_values)
            {
                // A null value is stored here and read back as null, and a blank key is accepted,
                // whereas Xamarin.Essentials throws ArgumentNullException for a null value or a
                // null or blank key.
                _values[key] = value;
            }
            return Task.CompletedTask;
        }

        public static void RemoveAll()
        {
            lock (_values)
            {
                _values.Clear();
            }
        }
    }
}
