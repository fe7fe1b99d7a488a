// Stand-in for App Center Crashes: keeps every error it is given, in order, in Errors.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorLog
    {
        public Exception Exception { get; set; }

        public IDictionary<string, string> Properties { get; set; }
    }

    public static class Crashes
    {
        private static readonly List<ErrorLog> _errors = new List<ErrorLog>();

        public static IReadOnlyList<ErrorLog> Errors
        {
            get
            {
                lock (_errors)
                {
                    return _errors.ToArray();
                }
            }
        }

        /// <summary>
        /// The error is only kept in memory here and takes no attachments, while App Center Crashes
        /// sends the handled error to its service.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (_errors)
            {
                _errors.Add(new ErrorLog { Exception = exception, Properties = properties });
            }
        }
    }
}
