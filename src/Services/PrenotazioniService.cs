using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Polly;
using TeldeVex.Helpers;
using TeldeVex.Models;

namespace TeldeVex.Services
{
    /// <summary>The booking calls to the backend functions: a JSON body of strings, the reply as text.</summary>
    public static class PrenotazioniService
    {
        /// <summary>The reply of the function nomeApi to the body, or null when the backend could not be reached.</summary>
        public static async Task<string> Chiama(string nomeApi, Dictionary<string, string> corpo)
        {
            Analytics.TrackEvent("Prenotazioni | " + nomeApi);
            try
            {
                return await Policy.Handle<WebException>()
                    .Or<HttpRequestException>()
                    .Or<TimeoutException>()
                    .WaitAndRetryAsync(3, tentativo => TimeSpan.FromSeconds(Math.Pow(2, tentativo)))
                    .ExecuteAsync(async () => await Chiama2(nomeApi, corpo));
            }
            catch (Exception)
            {
                Analytics.TrackEvent("Prenotazioni | " + nomeApi + " | KO");
                return null;
            }
        }

        private static async Task<string> Chiama2(string nomeApi, Dictionary<string, string> corpo)
        {
            using (var client = new HttpClient())
            {
                string url = App.IndirizzoFunctions + "/api/" + nomeApi;
                client.DefaultRequestHeaders.Add("x-functions-key", await LeggiInformazioniMancanti.RecuperaKey(url));
                var content = new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");
                HttpResponseMessage risposta = await client.PostAsync(url, content);
                if (!risposta.IsSuccessStatusCode)
                {
                    throw new HttpRequestException(nomeApi + ": " + (int)risposta.StatusCode);
                }
                return await risposta.Content.ReadAsStringAsync();
            }
        }

        /// <summary>The reply read as a list of T; empty when the backend could not answer.</summary>
        public static async Task<List<T>> ChiamaLista<T>(string nomeApi, Dictionary<string, string> corpo)
        {
            string risposta = await Chiama(nomeApi, corpo);
            if (string.IsNullOrEmpty(risposta) || risposta == "Ci sono stati dei problemi")
            {
                return new List<T>();
            }
            return JsonConvert.DeserializeObject<List<T>>(risposta) ?? new List<T>();
        }

        /// <summary>The free slots of every postazione from the day dal to the day al (ListaDisponibilitaGiorno).</summary>
        public static Task<List<DisponibilitaGiorno>> LeggiDisponibilita(DateTime dal, DateTime al)
        {
            return ChiamaLista<DisponibilitaGiorno>("ListaDisponibilitaGiorno", new Dictionary<string, string>
            {
                { "id", App.ID_Barbiere },
                { "iniziogiorno", dal.Day.ToString() },
                { "iniziomese", dal.Month.ToString() },
                { "inizioanno", dal.Year.ToString() },
                { "finegiorno", al.Day.ToString() },
                { "finemese", al.Month.ToString() },
                { "fineanno", al.Year.ToString() }
            });
        }

        /// <summary>Fills App.ElencoPostazioni with the barber's postazioni.</summary>
        public static async Task LeggiPostazioni()
        {
            App.ElencoPostazioni = await ChiamaLista<Postazione>("ListaPostazioni", new Dictionary<string, string> { { "id", App.ID_Barbiere } });
        }
    }
}
