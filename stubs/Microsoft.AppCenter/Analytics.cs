// Stand-in for App Center Analytics: keeps every event it is given, in order, in Events.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class EventLog
    {
        public string Name { get; set; }

        public IDictionary<string, string> Properties { get; set; }
    }

    public static class Analytics
    {
        private static readonly List<EventLog> _events = new List<EventLog>();

        public static IReadOnlyList<EventLog> Events
        {
            get
            {
                lock (_events)
                {
                    return _events.ToArray();
                }
            }
        }

        /// <summary>
        /// The event is only kept in memory here, while App Center Analytics sends it to its
        /// service.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (_events)
            {
                _events.Add(new EventLog { Name = name, Properties = properties });
            }
        }
    }
}
