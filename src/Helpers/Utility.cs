using System.Text.RegularExpressions;

namespace TeldeVex.Helpers
{
    public static class Utility
    {
        /// <summary>True for an address of the form name@domain.tld, with no spaces.</summary>
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
