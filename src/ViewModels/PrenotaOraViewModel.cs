/*
 * Lists the free times of one day at the postazione chosen earlier, and lets the customer narrow
 * them to the whole day, the morning or the afternoon. On the first arrival it keeps the
 * navigation parameters and reads the day's free slots once. It keeps only the slots of the chosen
 * postazione that are still in the future, then filters that list again by the part of the day
 * that is selected. Tapping a time marks the fourth step as done and opens PrenotaConferma. It
 * passes on the chosen slot, the neutral client and everything received from the earlier pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using TeldeVex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>What time, at the only postazione: the free times of the day, all or by part of the day.</summary>
    public class PrenotaOraViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Holds the parameters received on the first arrival. It also serves as the "already set
        /// up" flag, so coming back from a later page neither reloads nor resets the choices.
        /// </summary>
        private INavigationParameters _parametri;
        /// <summary>
        /// All future slots of the chosen postazione for the day, as last read by Carica.
        /// ScegliFascia filters this list into ListaDisponibili without calling the service again.
        /// </summary>
        private List<DisponibilitaGiorno> _liberi = new List<DisponibilitaGiorno>();

        public PrenotaOraViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            RileggiCommand = new DelegateCommand(async () => await Carica());
            // Opens PrenotaQuando2 with exactly the parameters this page received, adding nothing
            // of its own.
            SeSiLiberaCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("PrenotaQuando2", _parametri));
            FasciaGiornoCommand = new DelegateCommand<Ordinamento>(ScegliFascia);
            ChipsCommand = new DelegateCommand<DisponibilitaGiorno>(async libero => await ScegliOra(libero));
            // The IDs matter, not the texts. ScegliFascia treats ID 0 as the whole day, 1 as
            // before 13:00, and every other ID as from 13:00 on.
            ListaFasceGiorno = new List<Ordinamento>
            {
                new Ordinamento { ID = 0, descrizione = "Tutto il giorno" },
                new Ordinamento { ID = 1, descrizione = "Mattina" },
                new Ordinamento { ID = 2, descrizione = "Pomeriggio" }
            };
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand RileggiCommand { get; }
        public DelegateCommand SeSiLiberaCommand { get; }
        public DelegateCommand<Ordinamento> FasciaGiornoCommand { get; }
        public DelegateCommand<DisponibilitaGiorno> ChipsCommand { get; }

        // No live connection and no countdown on this page.
        public bool IsVisibleConnessioneSignalR => false;
        public Color ConnessioneSignalRColor => Color.Transparent;
        public bool TimerIsActive => false;
        public bool IsVisibleClockBlack => false;
        public Color ColoreTestoTimer => Color.Transparent;
        public Color TimerTextColor => Color.Transparent;
        public int Time { get; set; }

        public bool IsVisibleFasceGiorno => true;
        public bool IsVisibleRileggi => true;
        public bool IsVisibleSeSiLibera => true;

        public List<Ordinamento> ListaFasceGiorno { get; }

        /// <summary>
        /// The part of the day currently chosen. Carica reapplies it after every reload, so it must
        /// be set before the first load.
        /// </summary>
        private Ordinamento _fascia;

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        private List<DisponibilitaGiorno> _listaDisponibili;
        public List<DisponibilitaGiorno> ListaDisponibili
        {
            get { return _listaDisponibili; }
            // IsVisibleList and IsEmptyList are computed from this list, so they are raised by
            // hand whenever it is replaced.
            set { SetProperty(ref _listaDisponibili, value); RaisePropertyChanged(nameof(IsVisibleList)); RaisePropertyChanged(nameof(IsEmptyList)); }
        }

        /// <summary>
        /// Both this and IsEmptyList are false while the list is still null. Before the first load
        /// the page therefore shows neither the chips nor the empty message.
        /// </summary>
        public bool IsVisibleList => ListaDisponibili?.Count > 0;

        public bool IsEmptyList => ListaDisponibili?.Count == 0;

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
            if (_parametri == null)
            {
                _parametri = parameters;
                // The step list is the same collection the earlier pages filled in. Marking a step
                // here changes it for them too.
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
                // This must run before Carica. Carica calls ScegliFascia(_fascia), and once slots
                // exist the filter reads fascia.ID, which would throw on a null _fascia.
                ScegliFascia(ListaFasceGiorno[0]);
                await Carica();
            }
            // This is set on every arrival, including a return from a later page, so the booking's
            // step counter is put back to this page.
            App.NStepPrenotazione = 3;
        }

        private async Task Carica()
        {
            // IsWaiting brackets the service call. A RileggiCommand reload shows the same waiting
            // state as the first load.
            IsWaiting = true;
            var data = _parametri.GetValue<DateTime>("Data");
            var postazione = _parametri.GetValue<Postazione>("Postazione");
            // The date is passed as both ends of the range, so only that one day is read.
            _liberi = (await PrenotazioniService.LeggiDisponibilita(data, data))
                .Where(d => d.ID_Postazione == postazione?.ID && d.DataOra.DateTime > DateTime.Now).ToList();
            ScegliFascia(_fascia);
            IsWaiting = false;
        }

        private void ScegliFascia(Ordinamento fascia)
        {
            _fascia = fascia;
            foreach (var item in ListaFasceGiorno)
            {
                // The chosen item is drawn with the highlight colour at full opacity, and the
                // others are transparent at half opacity.
                item.ColoreSfera = item == fascia ? Color.FromHex("#C19556") : Color.Transparent;
                item.Opacity = item == fascia ? 1 : 0.5;
            }
            // With Mattina (ID 1), the right side is true only for hours below 13: 12:45 is kept
            // and 13:00 is dropped. With Pomeriggio (ID 2), false must equal Hour < 13, which
            // keeps 13:00 and later. ID 0 keeps everything.
            ListaDisponibili = _liberi.Where(d => fascia.ID == 0 || (fascia.ID == 1) == (d.DataOra.Hour < 13)).ToList();
        }

        private async Task ScegliOra(DisponibilitaGiorno libero)
        {
            // Step index 3 is the fourth step. CompletaStep also moves App.NStepPrenotazione on to
            // 4.
            PrenotaViewModel.CompletaStep(ListaStepsDaVisualizzare, 3, libero.Descrizione);
            // A slot from this page becomes a Fascia with a one-element ID_Disponibilita list. Its
            // start is the slot's time of day.
            var avanti = new NavigationParameters
            {
                { "Fascia", new FasciaConNPostazioni { Descrizione = libero.Descrizione, Inizio = libero.DataOra.TimeOfDay, ID_Disponibilita = new List<int> { libero.ID } } },
                { "ID_ClienteCheStaPrenotando", App.ID_ClienteNeutro },
                { "Nome_ClienteCheStaPrenotando", Preferences.Get("Nome", "") }
            };
            // The keys added above come first, and then every parameter received on arrival is
            // carried on to the confirmation page.
            foreach (var parametro in _parametri)
            {
                avanti.Add(parametro.Key, parametro.Value);
            }
            await _navigationService.NavigateAsync("PrenotaConferma", avanti);
        }
    }
}
