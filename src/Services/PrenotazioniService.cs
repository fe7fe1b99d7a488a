using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TeldeVex.Helpers;
using TeldeVex.Models;

namespace TeldeVex.Services
{
    /// <summary>The booking calls to the backend functions: a JSON body of strings, the reply as text.</summary>
    public static class PrenotazioniService
    {
        /// <summary>The reply of the function nomeApi to the body, or null when the backend could not be reached.</summary>
        public static Task<string> Chiama(string nomeApi, Dictionary<string, string> corpo)
        {
            return RichiestaBackend.ChiamaFunzione(App.IndirizzoFunctions, nomeApi, corpo, "Prenotazioni | " + nomeApi);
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
