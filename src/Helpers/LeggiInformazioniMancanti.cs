using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;

namespace TeldeVex.Helpers
{
    /// <summary>Reads what the app needs and does not have yet.</summary>
    public static class LeggiInformazioniMancanti
    {
        /// <summary>The function key that the backend asks for in the x-functions-key header of a call to this URL.</summary>
        public static Task<string> RecuperaKey(string url)
        {
            return Task.FromResult(App.ChiaveFunzioni);
        }

        /// <summary>Stores the barber's slot length, in minutes, in Preferences under "NMinutiFasciaOraria" (kept as it was when unknown).</summary>
        public static async Task LeggiNMinutiFasciaOraria()
        {
            string risposta = await Services.PrenotazioniService.Chiama("LeggiNMinutiFasciaOraria", new Dictionary<string, string> { { "id", App.ID_Barbiere } });
            if (int.TryParse(risposta, out int minuti) && minuti > 0)
            {
                Xamarin.Essentials.Preferences.Set("NMinutiFasciaOraria", minuti);
            }
        }

        /// <summary>The seconds the barber gives to complete a booking; 0 when there is no countdown.</summary>
        public static async Task<int> LeggiBarbiereTimerPrenotazione()
        {
            string risposta = await Services.PrenotazioniService.Chiama("LeggiBarbiereTimerPrenotazione", new Dictionary<string, string> { { "id", App.ID_Barbiere } });
            int.TryParse(risposta, out int secondi);
            return secondi;
        }

        /// <summary>True when the backend holds this phone number as confirmed (the customer's registration completed).</summary>
        public static async Task<bool> LeggiNCellulareConfermato(string ncellulare)
        {
            var info = new Dictionary<string, string>
            {
                { "ncellulare", ncellulare }
            };
            bool.TryParse(await Chiama("LeggiNCellulareConfermato", info), out bool confermato);
            return confermato;
        }

        /// <summary>The GUID of the app's barber.</summary>
        public static async Task<string> LeggiGUIDBarbiere()
        {
            return await Chiama("LeggiGUIDBarbiere", new Dictionary<string, string> { { "id_barbiere", App.ID_BarbiereAppPersonalizzata.ToString() } });
        }

        /// <summary>Reads the name of the app's barber into Settings.NomeBarbiere.</summary>
        public static async Task LeggiNomeBarbiere()
        {
            Settings.NomeBarbiere = await Chiama("LeggiNomeBarbiere", new Dictionary<string, string> { { "id_barbiere", App.ID_BarbiereAppPersonalizzata.ToString() } });
        }

        /// <summary>POSTs the request to the salon backend's function, once, and returns its reply, "" when the call fails.</summary>
        private static async Task<string> Chiama(string funzione, Dictionary<string, string> info)
        {
            Analytics.TrackEvent("LeggiInformazioniMancanti | " + funzione);
            try
            {
                return await RichiestaBackend.Chiama2(App.IndirizzoSalonBackend, funzione, info);
            }
            catch (Exception)
            {
                Analytics.TrackEvent("LeggiInformazioniMancanti | " + funzione + " | KO");
                return "";
            }
        }
    }
}
