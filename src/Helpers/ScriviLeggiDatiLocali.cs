/*
 * Keeps the logged-in customer's ids, the phone number, a PayPal id and the barber's id and GUID
 * on the device through Xamarin.Essentials Preferences, with the password in SecureStorage. Each
 * writer returns an already finished Task, or the storage task for the password, so callers await
 * every one the same way. The three int-id writers also copy the value as text into the App fields
 * the pages read, which keeps App and device storage in step after each write. Readers give an
 * empty string or 0 when nothing was stored.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TeldeVex.Helpers
{
    /// <summary>
    /// The customer's credentials and barber, kept on the device (the PIN in its secure storage). The phone number,
    /// the PIN and the customer's id share their keys with the ones the login of FirstPageViewModel writes; the ids
    /// are also the App values that the other pages read.
    /// </summary>
    public static class ScriviLeggiDatiLocali
    {
        /// <summary>
        /// The key holds the id as text, unlike IDBarbiere and IDCliente, which hold ints, so
        /// LeggiID_ClienteNeutro reads it back as a string.
        /// </summary>
        public static Task ScriviID_ClienteNeutro(int valore)
        {
            Preferences.Set("IDClienteNeutro", valore.ToString());
            App.ID_ClienteNeutro = valore.ToString();
            return Task.CompletedTask;
        }

        public static Task<string> LeggiID_ClienteNeutro()
        {
            return Task.FromResult(Preferences.Get("IDClienteNeutro", ""));
        }

        public static Task ScriviGUID_ClienteNeutro(string valore)
        {
            Preferences.Set("GUIDClienteNeutro", valore);
            return Task.CompletedTask;
        }

        public static Task ScriviNCellulare(string valore)
        {
            Preferences.Set("NCellulareUtenteLoggato", valore);
            return Task.CompletedTask;
        }

        public static Task<string> LeggiNCellulare()
        {
            return Task.FromResult(Preferences.Get("NCellulareUtenteLoggato", ""));
        }

        public static Task ScriviPassword(string valore)
        {
            return SecureStorage.SetAsync("PasswordUtenteLoggato", valore);
        }

        public static Task<string> LeggiPassword()
        {
            // When no password has been stored, SecureStorage gives null rather than an empty
            // string.
            return SecureStorage.GetAsync("PasswordUtenteLoggato");
        }

        /// <summary>
        /// The int goes to Preferences and its text to App, for example 12 gives "12"; writing 0 at
        /// log-out leaves App.ID_Barbiere at "0".
        /// </summary>
        public static Task ScriviID_Barbiere(int valore)
        {
            Preferences.Set("IDBarbiere", valore);
            App.ID_Barbiere = valore.ToString();
            return Task.CompletedTask;
        }

        public static Task<int> LeggiID_Barbiere()
        {
            // Gives 0 both when nothing was ever stored and after a log-out has written 0.
            return Task.FromResult(Preferences.Get("IDBarbiere", 0));
        }

        public static Task ScriviGUID_Barbiere(string valore)
        {
            Preferences.Set("GUIDBarbiere", valore);
            return Task.CompletedTask;
        }

        public static Task ScriviID_Cliente(int valore)
        {
            Preferences.Set("IDCliente", valore);
            App.IDClienteCorrente = valore.ToString();
            return Task.CompletedTask;
        }

        public static Task<int> LeggiID_Cliente()
        {
            return Task.FromResult(Preferences.Get("IDCliente", 0));
        }

        public static Task ScriviPayPalID(string valore)
        {
            Preferences.Set("PayPalID", valore);
            return Task.CompletedTask;
        }
    }
}
