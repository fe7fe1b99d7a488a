using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Polly;
using Xamarin.Forms;

namespace TeldeVex.Helpers
{
    /// <summary>
    /// Le chiamate delle pagine alle funzioni del backend.
    /// </summary>
    public static class RichiestaBackend
    {
        /// <summary>
        /// Manda info alla funzione nome e ne rende la risposta; se il collegamento non riesce nemmeno
        /// dopo i tentativi avvisa l'utente e rende null.
        /// </summary>
        public static async Task<string> Chiama(string nome, Dictionary<string, string> info)
        {
            string risposta = await ChiamaFunzione(App.IndirizzoSalonBackend, nome, info, nome);
            if (risposta == null)
            {
                await Application.Current.MainPage.DisplayAlert(nome, "Ci sono stati dei problemi con il collegamento, riprova per favore", "OK");
            }
            return risposta;
        }

        /// <summary>
        /// Manda info alla funzione nome dell'indirizzo e ne rende la risposta, o null se il collegamento non riesce
        /// nemmeno dopo i tentativi; evento è il nome con cui la chiamata finisce in Analytics.
        /// </summary>
        public static async Task<string> ChiamaFunzione(string indirizzo, string nome, Dictionary<string, string> info, string evento)
        {
            Analytics.TrackEvent(evento);
            try
            {
                return await Policy.Handle<WebException>().Or<HttpRequestException>().Or<TimeoutException>()
                    .WaitAndRetryAsync(3, tentativo => TimeSpan.FromSeconds(Math.Pow(2, tentativo)))
                    .ExecuteAsync(async () => await Chiama2(indirizzo, nome, info));
            }
            catch (Exception)
            {
                Analytics.TrackEvent(evento + " | KO");
                return null;
            }
        }

        /// <summary>One POST of info to the function nome of the address, with the function key; throws when it does not succeed.</summary>
        internal static async Task<string> Chiama2(string indirizzo, string nome, Dictionary<string, string> info)
        {
            using (var client = new HttpClient())
            {
                string url = indirizzo + "/api/" + nome;
                client.DefaultRequestHeaders.Add("x-functions-key", await LeggiInformazioniMancanti.RecuperaKey(url));
                var content = new StringContent(JsonConvert.SerializeObject(info), Encoding.UTF8, "application/json");
                var risposta = await client.PostAsync(url, content);
                risposta.EnsureSuccessStatusCode();
                return await risposta.Content.ReadAsStringAsync();
            }
        }
    }
}
