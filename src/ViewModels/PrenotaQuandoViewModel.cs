/*
 * Shows the free times of one day by postazione and holds the time the customer picks until the
 * booking is completed or abandoned. On the first arrival it builds its own copies of the
 * postazioni shown in the agenda, preselects the one chosen earlier and reads all of the day's
 * slots once. Switching postazione then only filters those slots locally. Picking a time first
 * releases any slot already held, then asks the server to lock the new one for the total length of
 * the chosen services. If the lock fails, that time is removed and the list is rebuilt. If it
 * succeeds, the appointment is kept and PrenotaConferma opens with it. Going back releases the
 * hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.Models.Enums;
using TeldeVex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// When, with the postazione chosen: its free times on the day. The time chosen is held for the customer
    /// while the page's countdown runs; the countdown stops once the booking is stored.
    /// </summary>
    public class PrenotaQuandoViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private INavigationParameters _parametri;
        private List<DisponibilitaGiorno> _liberi = new List<DisponibilitaGiorno>();

        public PrenotaQuandoViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            // The countdown flag is cleared first, then any held slot is released before leaving,
            // so no lock survives the back navigation from this page.
            BackCommand = new DelegateCommand(async () =>
            {
                TimerIsActive = false;
                await Rilascia();
                await _navigationService.GoBackAsync();
            });
            SelectPostazioneCommand = new DelegateCommand<Postazione>(ScegliPostazione);
            ChipsCommand = new DelegateCommand<DisponibilitaGiorno>(async libero => await ScegliOra(libero));
            // Opens PrenotaQuando2 with the parameters received, without the postazione picked on
            // this page.
            SeSiLiberaCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("PrenotaQuando2", _parametri));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand<Postazione> SelectPostazioneCommand { get; }
        public DelegateCommand<DisponibilitaGiorno> ChipsCommand { get; }
        public DelegateCommand SeSiLiberaCommand { get; }

        /// <summary>
        /// Lock and unlock requests are made in the name of the neutral client held here.
        /// </summary>
        public Utente StatoUtente { get; } = new Utente { Id_Utente = App.ID_ClienteNeutro };

        public Indirizzo Instanza { get; } = new Indirizzo { Tipo = TipologiaIndirizzo.Barbiere };

        // The slot held for the customer, null when none is.
        public PrenotazioneInChiaro StatoBeautyAppointment { get; private set; }

        private bool _timerIsActive;
        public bool TimerIsActive
        {
            // This is true only while the flag is set and either nothing is held or the held
            // appointment reports Locked. For example, with the flag set and an appointment held
            // whose Locked is false, it returns false. Bindings re-read it only when the setter
            // raises a change, and assigning StatoBeautyAppointment raises none.
            get { return _timerIsActive && (StatoBeautyAppointment == null || StatoBeautyAppointment.Locked); }
            set { SetProperty(ref _timerIsActive, value); }
        }

        private Color _coloreTestoTimer;
        public Color ColoreTestoTimer
        {
            get { return _coloreTestoTimer; }
            set { SetProperty(ref _coloreTestoTimer, value); }
        }

        private Color _timerTextColor = Color.Transparent;
        public Color TimerTextColor
        {
            get { return _timerTextColor; }
            set { SetProperty(ref _timerTextColor, value); }
        }

        private bool _isVisibleClockBlack;
        public bool IsVisibleClockBlack
        {
            get { return _isVisibleClockBlack; }
            set { SetProperty(ref _isVisibleClockBlack, value); }
        }

        private int _time;
        public int Time
        {
            get { return _time; }
            set { SetProperty(ref _time, value); }
        }

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        private List<Postazione> _postazioniDaVisualizzare;
        public List<Postazione> PostazioniDaVisualizzare
        {
            get { return _postazioniDaVisualizzare; }
            set { SetProperty(ref _postazioniDaVisualizzare, value); }
        }

        private Postazione _postazioneDaRendereVisibile;
        public Postazione PostazioneDaRendereVisibile
        {
            get { return _postazioneDaRendereVisibile; }
            set { SetProperty(ref _postazioneDaRendereVisibile, value); }
        }

        private List<DisponibilitaGiorno> _listaDisponibili;
        public List<DisponibilitaGiorno> ListaDisponibili
        {
            get { return _listaDisponibili; }
            set { SetProperty(ref _listaDisponibili, value); RaisePropertyChanged(nameof(IsVisibleList)); RaisePropertyChanged(nameof(IsEmptyList)); }
        }

        public bool IsVisibleList => ListaDisponibili?.Count > 0;

        public bool IsEmptyList => ListaDisponibili?.Count == 0;

        public bool IsVisibleSeSiLibera => true;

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
            // The first arrival is recognised by _parametri still being null. Returning from a
            // later page keeps the slots, the postazione and the hold as they were.
            if (_parametri == null)
            {
                _parametri = parameters;
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
                var data = parameters.GetValue<DateTime>("Data");
                // New Postazione objects are made with the day set. Highlighting one here changes
                // these copies, not the entries in App.ElencoPostazioni.
                PostazioniDaVisualizzare = App.ElencoPostazioni.Where(p => !p.NonVisualizzareInAgenda)
                    .Select(p => new Postazione { ID = p.ID, Descrizione = p.Descrizione, Giorno = data, IsVisibleGiorno = true }).ToList();
                var scelta = parameters.GetValue<Postazione>("Postazione");
                // The postazione passed in is matched by ID, because the list holds copies. If
                // none matches, the first one shown is used.
                PostazioneDaRendereVisibile = PostazioniDaVisualizzare.FirstOrDefault(p => p.ID == scelta?.ID) ?? PostazioniDaVisualizzare.FirstOrDefault();
                IsWaiting = true;
                // All postazioni's slots for the day are read in a single call. ScegliPostazione
                // filters this list in memory.
                _liberi = await PrenotazioniService.LeggiDisponibilita(data, data);
                IsWaiting = false;
                ScegliPostazione(PostazioneDaRendereVisibile);
            }
            App.NStepPrenotazione = 3;
        }

        private void ScegliPostazione(Postazione postazione)
        {
            PostazioneDaRendereVisibile = postazione;
            foreach (var item in PostazioniDaVisualizzare)
            {
                item.ColoreSfera = item == postazione ? Color.FromHex("#C19556") : Color.Transparent;
            }
            // DateTime.Now is read at every call, so choosing a postazione again also drops the
            // times that have passed since the load.
            ListaDisponibili = _liberi.Where(d => d.ID_Postazione == postazione?.ID && d.DataOra.DateTime > DateTime.Now).ToList();
        }

        private async Task ScegliOra(DisponibilitaGiorno libero)
        {
            // Any earlier hold is released before a new lock is asked for, so this page holds at
            // most one slot at a time.
            await Rilascia();
            var prestazioni = _parametri.GetValue<List<Prestazione>>("Prestazioni");
            var appuntamento = new PrenotazioneInChiaro
            {
                ID_Postazione = libero.ID_Postazione,
                DataOra = libero.DataOra,
                NMinuti = prestazioni.Sum(p => p.NMinuti)
            };
            // A false result means the slot was not locked for this customer.
            if (!await CqrsBeautyAppointmentExtension.LockAppuntamento(appuntamento, "VUOTO", "", StatoUtente.Id_Utente, Constants.LockDurationInMinutes, "LOCK"))
            {
                await Application.Current.MainPage.DisplayAlert("Prenotazione", "L'orario scelto non è più disponibile", "OK");
                // The refused time is removed from the day's slots, so rebuilding the list no
                // longer offers it.
                _liberi.Remove(libero);
                ScegliPostazione(PostazioneDaRendereVisibile);
                return;
            }
            // The appointment is kept only after a successful lock. Rilascia and TimerIsActive
            // read it from here.
            StatoBeautyAppointment = appuntamento;
            PrenotaViewModel.CompletaStep(ListaStepsDaVisualizzare, 3, libero.Descrizione);
            var avanti = new NavigationParameters
            {
                { "Fascia", new FasciaConNPostazioni { Descrizione = libero.Descrizione, Inizio = libero.DataOra.TimeOfDay, ID_Disponibilita = new List<int> { libero.ID } } },
                { "ID_ClienteCheStaPrenotando", App.ID_ClienteNeutro },
                { "Nome_ClienteCheStaPrenotando", Preferences.Get("Nome", "") },
                { "Appuntamento", appuntamento }
            };
            // The Postazione received from the earlier page is skipped. The one picked on this
            // page is added in its place, so the confirmation gets the postazione actually chosen
            // here.
            foreach (var parametro in _parametri.Where(p => p.Key != "Postazione"))
            {
                avanti.Add(parametro.Key, parametro.Value);
            }
            avanti.Add("Postazione", PostazioneDaRendereVisibile);
            await _navigationService.NavigateAsync("PrenotaConferma", avanti);
        }

        /// <summary>Releases the slot held, if one is.</summary>
        private async Task Rilascia()
        {
            // An unlock is sent only when the held appointment reports Locked. In every case the
            // reference is cleared afterwards.
            if (StatoBeautyAppointment?.Locked == true)
            {
                await CqrsBeautyAppointmentExtension.LockAppuntamento(StatoBeautyAppointment, "VUOTO", "", StatoUtente.Id_Utente, Constants.LockDurationInMinutes, "UNLOCK");
            }
            StatoBeautyAppointment = null;
        }
    }
}
