using System.Collections.Generic;
using System.Threading.Tasks;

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
    }
}
