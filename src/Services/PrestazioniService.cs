/*
 * Reads and stores the barber's services through PrenotazioniService, always sending
 * App.ID_Barbiere as "id". The list comes from ChiamaLista, which is empty when the backend can't
 * answer, and a single service is sent serialized as JSON under "prestazione".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TeldeVex.Models;

namespace TeldeVex.Services
{
    /// <summary>The barber's services, read from and written to the backend.</summary>
    public static class PrestazioniService
    {
        public static async Task<IList<Prestazione>> GetPrestazioni()
        {
            return await PrenotazioniService.ChiamaLista<Prestazione>("ListaPrestazioni", new Dictionary<string, string> { { "id", App.ID_Barbiere } });
        }

        /// <summary>Stores the service; Item1 is the service as the backend now holds it, Item2 the reply, Item3 the outcome.</summary>
        public static async Task<Tuple<Prestazione, string, EsitoOperazione>> AggiornaPrestazioni(Prestazione prestazione)
        {
            string risposta = await PrenotazioniService.Chiama("AggiornaPrestazione", new Dictionary<string, string>
            {
                { "id", App.ID_Barbiere },
                { "prestazione", JsonConvert.SerializeObject(prestazione) }
            });
            // An empty or null reply, or the backend's problem text, counts as failure: Item1 is
            // null, while Item2 and Error both carry the reply, which is null when the backend
            // couldn't be reached.
            if (string.IsNullOrEmpty(risposta) || risposta == "Ci sono stati dei problemi")
            {
                return Tuple.Create<Prestazione, string, EsitoOperazione>(null, risposta, new EsitoOperazione { Ok = false, Error = risposta });
            }
            // Any other reply counts as success and is read as the service as stored.
            return Tuple.Create(JsonConvert.DeserializeObject<Prestazione>(risposta), risposta, new EsitoOperazione { Ok = true });
        }
    }

    public class EsitoOperazione
    {
        /// <summary>
        /// Nullable; this class only ever sets it to true or false.
        /// </summary>
        public bool? Ok { get; set; }

        public string Error { get; set; }
    }
}
