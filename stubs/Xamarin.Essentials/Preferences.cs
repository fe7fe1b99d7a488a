// Stand-in for Xamarin.Essentials' Preferences: the values are kept in memory for the process.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool ContainsKey(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public static void Remove(string key)
        {
            lock (_values)
            {
                _values.Remove(key);
            }
        }

        public static void Clear()
        {
            lock (_values)
            {
                _values.Clear();
            }
        }

        /// <summary>
        /// Xamarin.Essentials also offers each Get and Set with a sharedName argument; here every
        /// key lives in one dictionary.
        /// </summary>
        public static string Get(string key, string defaultValue) => Leggi(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Leggi(key, defaultValue);
        public static int Get(string key, int defaultValue) => Leggi(key, defaultValue);
        public static long Get(string key, long defaultValue) => Leggi(key, defaultValue);
        public static double Get(string key, double defaultValue) => Leggi(key, defaultValue);
        public static float Get(string key, float defaultValue) => Leggi(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => Leggi(key, defaultValue);

        public static void Set(string key, string value) => Scrivi(key, value);
        public static void Set(string key, bool value) => Scrivi(key, value);
        public static void Set(string key, int value) => Scrivi(key, value);
        public static void Set(string key, long value) => Scrivi(key, value);
        public static void Set(string key, double value) => Scrivi(key, value);
        public static void Set(string key, float value) => Scrivi(key, value);
        public static void Set(string key, DateTime value) => Scrivi(key, value);

        private static T Leggi<T>(string key, T defaultValue)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value) && value is T valore ? valore : defaultValue;
            }
        }

        // Like the phone's store, setting null removes the key.
        private static void Scrivi(string key, object value)
        {
            lock (_values)
            {
                if (value == null)
                {
                    _values.Remove(key);
                }
                else
                {
                    _values[key] = value;
                }
            }
        }
    }
}
