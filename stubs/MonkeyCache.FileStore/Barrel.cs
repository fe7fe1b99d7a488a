// Stand-in for MonkeyCache.FileStore: a cache of values kept as JSON (Newtonsoft) in memory for the
// process, each with its expiry. Like the package, it needs Barrel.ApplicationId before Current is used.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        private static readonly Barrel _current = new Barrel();
        /// <summary>
        /// Values live only in this process's memory and are lost when it ends, whereas
        /// MonkeyCache.FileStore writes them to files in a folder based on ApplicationId, so they
        /// outlast a restart.
        /// </summary>
        private readonly Dictionary<string, (string Json, DateTime Expiry)> _values = new Dictionary<string, (string, DateTime)>();

        public static string ApplicationId { get; set; }

        public static Barrel Current
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ApplicationId))
                {
                    throw new InvalidOperationException("Barrel.ApplicationId must be set before Barrel.Current is used.");
                }
                return _current;
            }
        }

        /// <summary>
        /// Unlike the package's Add, this one takes no eTag.
        /// </summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            lock (_values)
            {
                _values[key] = (JsonConvert.SerializeObject(data), DateTime.UtcNow.Add(expireIn));
            }
        }

        public bool Exists(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        // A key that was never added counts as expired.
        public bool IsExpired(string key)
        {
            lock (_values)
            {
                return !_values.TryGetValue(key, out var value) || value.Expiry <= DateTime.UtcNow;
            }
        }

        public T Get<T>(string key)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value) ? JsonConvert.DeserializeObject<T>(value.Json) : default(T);
            }
        }

        public void Empty(params string[] key)
        {
            lock (_values)
            {
                foreach (var chiave in key)
                {
                    _values.Remove(chiave);
                }
            }
        }

        public void EmptyAll()
        {
            lock (_values)
            {
                _values.Clear();
            }
        }
    }
}
