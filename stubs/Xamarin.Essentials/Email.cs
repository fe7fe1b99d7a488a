// Stand-in for Xamarin.Essentials' Email: the phone's mail composer. Each message it is asked to
// compose is kept, in order, in Composed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        private static readonly List<EmailMessage> _composed = new List<EmailMessage>();

        public static IReadOnlyList<EmailMessage> Composed
        {
            get
            {
                lock (_composed)
                {
                    return _composed.ToArray();
                }
            }
        }

        public static Task ComposeAsync(EmailMessage message)
        {
            lock (_composed)
            {
                _composed.Add(message);
            }
            return Task.CompletedTask;
        }
    }
}
