/*
 * Lets the customer pick the booking day: the next seven days, each in gold when the backend has a
 * free slot on it later than now, plus an "Altra data" entry that opens the calendar popup.
 * OnNavigatedTo loads the days on first arrival and, on a later arrival carrying "Data", carries
 * on with the date picked in the popup. A tapped day and a calendar date both go through
 * ProseguiConData, which marks step 1 as done and forwards all received parameters with the new
 * date to the workstation page or the time page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using TeldeVex.Services;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>Which day: the next days, those with a free slot in gold, and another date from the calendar.</summary>
    public class PrenotaDataViewModel : BindableBase, INavigatedAware
    {
        /// <summary>
        /// Number of days listed, today included: 7 covers today through today plus 6.
        /// </summary>
        private const int NGiorni = 7;
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private INavigationParameters _parametri;

        public PrenotaDataViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            SelectItemCommand = new DelegateCommand<Giorno>(async giorno => await ScegliGiorno(giorno));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand<Giorno> SelectItemCommand { get; }

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        private List<Giorno> _listaGiorni;
        public List<Giorno> ListaGiorni
        {
            get { return _listaGiorni; }
            set { SetProperty(ref _listaGiorni, value); }
        }

        private string _ultimaDisponibilita;
        public string UltimaDisponibilita
        {
            get { return _ultimaDisponibilita; }
            set { SetProperty(ref _ultimaDisponibilita, value); }
        }

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The first arrival's parameters are kept and reused by every later ProseguiConData
            // call.
            if (_parametri == null)
            {
                _parametri = parameters;
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
                await CaricaGiorni();
            }
            else if (parameters.ContainsKey("Data"))
            {
                // The date picked in PopUpSceltaData.
                await ProseguiConData(_navigationService, _parametri, parameters.GetValue<DateTime>("Data"));
            }
            // Set on every arrival, including returns from later steps.
            App.NStepPrenotazione = 1;
        }

        private async Task CaricaGiorni()
        {
            IsWaiting = true;
            // One request covers the whole listed range, from today to the last listed day.
            var liberi = await PrenotazioniService.LeggiDisponibilita(DateTime.Today, DateTime.Today.AddDays(NGiorni - 1));
            var giorni = Enumerable.Range(0, NGiorni).Select(n => DateTime.Today.AddDays(n)).Select(data =>
            {
                // A day is gold only if a free slot falls on it and starts after the current
                // moment, so slots already past today do not count.
                var colore = liberi.Any(d => d.DataOra.Date == data && d.DataOra.DateTime > DateTime.Now) ? Color.FromHex("#C19556") : Color.Gray;
                return new Giorno { Data = data, Descrizione = data.ToString("dddd dd/MM"), ColoreBoxView = colore, ColoreDescrizione = colore };
            }).ToList();
            // DateTime.MinValue marks the calendar entry, which ScegliGiorno checks to open the
            // popup instead.
            giorni.Add(new Giorno { Data = DateTime.MinValue, Descrizione = "Altra data" });
            ListaGiorni = giorni;
            // Empty when there is no free slot, since Max throws on an empty sequence; otherwise
            // it shows the latest free slot as dd/MM HH:mm.
            UltimaDisponibilita = liberi.Count == 0 ? "" : "Ultima disponibilità: " + liberi.Max(d => d.DataOra).ToString("dd/MM HH:mm");
            IsWaiting = false;
        }

        private async Task ScegliGiorno(Giorno giorno)
        {
            if (giorno.Data == DateTime.MinValue)
            {
                await _navigationService.NavigateAsync("PopUpSceltaData");
                return;
            }
            await ProseguiConData(_navigationService, _parametri, giorno.Data);
        }

        /// <summary>
        /// The step after the day: with whom (PrenotaSceltaPostazione) when the shop has several postazioni,
        /// else what time (PrenotaOra) at the only one.
        /// </summary>
        internal static async Task ProseguiConData(INavigationService navigationService, INavigationParameters parametri, DateTime data)
        {
            var steps = parametri.GetValue<IList<Step>>("step");
            // Step 1 shows the chosen day as dd/MM.
            PrenotaViewModel.CompletaStep(steps, 1, data.ToString("dd/MM"));
            // Workstations flagged NonVisualizzareInAgenda are left out of the count.
            var postazioni = App.ElencoPostazioni.Where(p => !p.NonVisualizzareInAgenda).ToList();
            var avanti = new NavigationParameters { { "Data", data } };
            // Every earlier parameter is carried forward except an old "Data", so the new date is
            // the only one passed on.
            foreach (var parametro in parametri.Where(p => p.Key != "Data"))
            {
                avanti.Add(parametro.Key, parametro.Value);
            }
            // With more than one visible workstation the user picks one on the next page; with one
            // or none, step 2 is filled in and the time page follows, and with none the Postazione
            // passed is null, which PrenotaConferma shows as no workstation line.
            if (postazioni.Count > 1)
            {
                await navigationService.NavigateAsync("PrenotaSceltaPostazione", avanti);
            }
            else
            {
                PrenotaViewModel.CompletaStep(steps, 2, postazioni.FirstOrDefault()?.Descrizione);
                avanti.Add("Postazione", postazioni.FirstOrDefault());
                await navigationService.NavigateAsync("PrenotaOra", avanti);
            }
        }
    }
}
