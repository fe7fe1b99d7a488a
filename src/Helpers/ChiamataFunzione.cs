using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Polly;
using TeldeVex.Resources;

namespace TeldeVex.Helpers
{
    /// <summary>
    /// Posts a request to a function of the salon backend, as the documents and rewards pages do, and gives back
    /// the reply's text; "" (after telling the user) when the connection or the function fails.
    /// </summary>
    public static class ChiamataFunzione
    {
        public static async Task<string> Invia(string funzione, Dictionary<string, string> info)
        {
            Analytics.TrackEvent("ChiamataFunzione | " + funzione);
            return await Policy.Handle<WebException>()
                .Or<HttpRequestException>()
                .Or<TimeoutException>()
                .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                .ExecuteAsync(async () =>
                {
                    return await Invia2(funzione, info);
                });
        }

        private static async Task<string> Invia2(string funzione, Dictionary<string, string> info)
        {
            string risultato = "";
            Exception error = null;
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/" + funzione;
                    client.DefaultRequestHeaders.Add("x-functions-key", await LeggiInformazioniMancanti.RecuperaKey(url));

                    var content = new StringContent(JsonConvert.SerializeObject(info), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(url, content);
                    response.EnsureSuccessStatusCode();
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            if (error != null || risultato == "Ci sono stati dei problemi")
            {
                Analytics.TrackEvent("ChiamataFunzione | " + funzione + " | KO");
                await App.Current.MainPage.DisplayAlert("Lettura Dati", "Ci sono stati dei problemi con il collegamento, riprova per favore", AppResources.AlertOK);
                return "";
            }
            return risultato;
        }
    }
}
