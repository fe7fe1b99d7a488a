using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Backend;
using Microsoft.AspNetCore.Builder;
using Platform;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeldeVex.Tests
{
    /// <summary>
    /// The app started as the phone starts it: the platform stand-in set up, then new App().
    /// Alerts, action sheets and prompts are recorded in Mostrati and answered by the Risposta* functions.
    /// </summary>
    public sealed class AppAvviata : IDisposable
    {
        public App App { get; private set; }

        /// <summary>The backend stand-in, started on a free port of 127.0.0.1 with a fresh state from its seed.</summary>
        public WebApplication Backend { get; private set; }

        public string IndirizzoBackend { get; private set; }

        public List<string> Mostrati { get; } = new List<string>();

        /// <summary>Backend paths (e.g. /api/LoginCliente) whose next request loses its connection, once each: a network failure that passes.</summary>
        public HashSet<string> DaInterrompere { get; } = new HashSet<string>();

        static readonly Dictionary<FieldInfo, object> StaticiIniziali = typeof(App).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(c => !c.IsLiteral && !c.IsInitOnly).ToDictionary(c => c, c => c.GetValue(null));

        public static AppAvviata Avvia(Action primaDellAvvio = null)
        {
            var avviata = new AppAvviata();
            // A phone starts each app in a new process: the statics of the previous start are reset, the cache emptied.
            foreach (var campo in StaticiIniziali)
                campo.Key.SetValue(null, campo.Value);
            if (!string.IsNullOrEmpty(MonkeyCache.FileStore.Barrel.ApplicationId))
                MonkeyCache.FileStore.Barrel.Current.EmptyAll();
            avviata.Backend = Server.Crea("http://127.0.0.1:0");
            avviata.Backend.Use(async (contesto, successivo) =>
            {
                bool interrompi;
                lock (avviata.DaInterrompere)
                    interrompi = avviata.DaInterrompere.Remove(contesto.Request.Path);
                if (interrompi)
                    contesto.Abort();
                else
                    await successivo();
            });
            avviata.Backend.StartAsync().GetAwaiter().GetResult();
            avviata.IndirizzoBackend = avviata.Backend.Urls.First();
            App.IndirizzoSalonBackend = App.IndirizzoFunctions = App.IndirizzoPasswordService = avviata.IndirizzoBackend;
            Piattaforma.Avvia();
            Piattaforma.RispostaAlert = a => a.Cancel == null;
            Piattaforma.RispostaScelta = a => a.Cancel;
            Piattaforma.RispostaPrompt = a => null;
            Piattaforma.Mostrato = testo =>
            {
                lock (avviata.Mostrati)
                    avviata.Mostrati.Add(testo);
            };
            Xamarin.Essentials.Preferences.Clear();
            Xamarin.Essentials.SecureStorage.RemoveAll();
            primaDellAvvio?.Invoke();
            avviata.App = new App();
            Piattaforma.Collega(avviata.App);
            return avviata;
        }

        /// <summary>Sends a request to the backend stand-in as the app does, and returns its reply.</summary>
        public string ChiamaBackend(string funzione, Dictionary<string, string> corpo)
        {
            using var client = new System.Net.Http.HttpClient();
            client.DefaultRequestHeaders.Add("x-functions-key", App.ChiaveFunzioni);
            var contenuto = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(corpo), System.Text.Encoding.UTF8, "application/json");
            return client.PostAsync(IndirizzoBackend + "/api/" + funzione, contenuto).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The page the user sees.</summary>
        public Page PaginaCorrente => PageNavigationService.PaginaInCima(Application.Current.MainPage);

        /// <summary>Waits until the condition holds (the app works on other threads: timers, HTTP replies).</summary>
        public T Attendi<T>(Func<T> valore, Func<T, bool> condizione, int millisecondi = 10000)
        {
            var fine = DateTime.UtcNow.AddMilliseconds(millisecondi);
            while (true)
            {
                T v = default;
                try
                {
                    v = valore();
                    if (condizione(v))
                        return v;
                }
                catch (Exception) when (DateTime.UtcNow < fine)
                {
                }
                if (DateTime.UtcNow > fine)
                    throw new TimeoutException("Condition not met; page: " + PaginaCorrente?.GetType().Name + "; shown: " + string.Join(" || ", Mostrati));
                Thread.Sleep(20);
            }
        }

        /// <summary>Waits until the page the user sees is of type TPage.</summary>
        public TPage AttendiPagina<TPage>(int millisecondi = 10000) where TPage : Page =>
            (TPage)Attendi(() => PaginaCorrente, p => p is TPage, millisecondi);

        /// <summary>Waits until an alert, sheet or prompt containing the text has been shown.</summary>
        public string AttendiMostrato(string testo, int millisecondi = 10000) =>
            Attendi(() => { lock (Mostrati) return Mostrati.LastOrDefault(m => m.Contains(testo)); }, m => m != null, millisecondi);

        /// <summary>The named element of the page the user sees.</summary>
        public T Trova<T>(string nome) where T : Element => PaginaCorrente.FindByName<T>(nome);

        public void Dispose()
        {
            Piattaforma.Mostrato = _ => { };
            Backend.StopAsync().GetAwaiter().GetResult();
            Backend.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
