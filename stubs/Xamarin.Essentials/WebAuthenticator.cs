// Stand-in for Xamarin.Essentials' WebAuthenticator and AppleSignInAuthenticator: the sign-in services.
// A test sets Result (what the service answers) and reads LastUrl (what it was asked); with no Result
// the customer is taken to have closed the sign-in, which is a TaskCanceledException as on the phone.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult()
        {
        }

        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            foreach (var property in properties)
            {
                Properties[property.Key] = property.Value;
            }
        }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public static class WebAuthenticator
    {
        public static WebAuthenticatorResult Result { get; set; }

        public static Uri LastUrl { get; private set; }

        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            LastUrl = url;
            return Result != null ? Task.FromResult(Result) : Task.FromException<WebAuthenticatorResult>(new TaskCanceledException());
        }
    }

    public static class AppleSignInAuthenticator
    {
        public class Options
        {
            public bool IncludeFullNameScope { get; set; }

            public bool IncludeEmailScope { get; set; }
        }

        public static WebAuthenticatorResult Result { get; set; }

        public static Task<WebAuthenticatorResult> AuthenticateAsync(Options options = null) =>
            Result != null ? Task.FromResult(Result) : Task.FromException<WebAuthenticatorResult>(new TaskCanceledException());
    }
}
