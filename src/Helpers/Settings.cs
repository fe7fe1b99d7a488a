/*
 * Two settings read and written straight through Preferences, each under its own property name as
 * key; an unset value reads as 0 or as an empty string.
 */
using Xamarin.Essentials;

namespace TeldeVex.Helpers
{
    /// <summary>The app's settings, kept in Preferences.</summary>
    public static class Settings
    {
        /// <summary>
        /// The key comes from nameof, so renaming the property would leave the value stored under
        /// the old name unread.
        /// </summary>
        public static int NumeroRichiestePassword
        {
            get { return Preferences.Get(nameof(NumeroRichiestePassword), 0); }
            set { Preferences.Set(nameof(NumeroRichiestePassword), value); }
        }

        public static string NomeBarbiere
        {
            get { return Preferences.Get(nameof(NomeBarbiere), ""); }
            set { Preferences.Set(nameof(NomeBarbiere), value); }
        }
    }
}
