/*
 * Runs the first step of a booking: reading the active services, letting the customer toggle them,
 * and choosing between a single and a periodic booking. Every toggle rebuilds the Avanti text from
 * the selected services and their total minutes. Avanti marks the first step and passes the
 * selected services and the step list to the next page. That page depends on the booking kind and
 * on the value LeggiBarbiereTimerPrenotazione returns. The static NuoviSteps and CompletaStep are
 * shared with the later booking pages. Those pages all change the same step collection created
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.Services;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>The booking's first step: which services; a single or a periodic booking.</summary>
    public class PrenotaViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;

        public PrenotaViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            RefreshCommand = new DelegateCommand(async () => await CaricaPrestazioni());
            SelectOrderDetailCommand = new DelegateCommand<Prestazione>(ScegliPrestazione);
            // Both command properties refer to the same instance, so either binding toggles a
            // service the same way.
            SelectItemCommand = SelectOrderDetailCommand;
            OrdinamentoCommand = new DelegateCommand<Ordinamento>(ScegliOrdinamento);
            AvantiCommand = new DelegateCommand(async () => await Avanti());
            ListaOrdinamenti = new List<Ordinamento>
            {
                new Ordinamento { ID = 0, Testo = "Singola", descrizione = "Singola" },
                new Ordinamento { ID = 1, Testo = "Periodica", descrizione = "Periodica" }
            };
            // Singola is selected from the start, so Avanti always finds a chosen kind unless one
            // is set through the command.
            ScegliOrdinamento(ListaOrdinamenti.First());
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand<Prestazione> SelectOrderDetailCommand { get; }
        public DelegateCommand<Prestazione> SelectItemCommand { get; }
        public DelegateCommand<Ordinamento> OrdinamentoCommand { get; }
        public DelegateCommand AvantiCommand { get; }

        /// <summary>
        /// This collection is created once per view model and passed on as "step". The later pages
        /// mark their steps on this same object.
        /// </summary>
        public ObservableCollection<Step> ListaStepsDaVisualizzare { get; } = NuoviSteps();

        public bool IsVisibleOrdinamento => true;

        public List<Ordinamento> ListaOrdinamenti { get; }

        private Ordinamento _ordinamentoScelto;

        private ObservableCollection<Prestazione> _listaDaVisualizzare = new ObservableCollection<Prestazione>();
        public ObservableCollection<Prestazione> ListaDaVisualizzare
        {
            get { return _listaDaVisualizzare; }
            set { SetProperty(ref _listaDaVisualizzare, value); }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        private bool _isVisibleAvanti;
        public bool IsVisibleAvanti
        {
            get { return _isVisibleAvanti; }
            set { SetProperty(ref _isVisibleAvanti, value); }
        }

        private string _testoAvanti;
        public string TestoAvanti
        {
            get { return _testoAvanti; }
            set { SetProperty(ref _testoAvanti, value); }
        }

        private string _testoAvantiDettaglio;
        public string TestoAvantiDettaglio
        {
            get { return _testoAvantiDettaglio; }
            set { SetProperty(ref _testoAvantiDettaglio, value); }
        }

        /// <summary>The steps of a new booking: what, which day, with whom, what time.</summary>
        internal static ObservableCollection<Step> NuoviSteps()
        {
            // This creates four empty, faded steps numbered 0 to 3. The later pages use indexes 0,
            // 2 and 3 of this list.
            return new ObservableCollection<Step>(Enumerable.Range(0, 4).Select(n => new Step { Ordine = n, Opacity = 0.2, Descrizione = "" }));
        }

        /// <summary>Marks step n done with the choice made, and makes the next one current.</summary>
        internal static void CompletaStep(IList<Step> steps, int n, string descrizione)
        {
            // The list must have more than n items. For example, CompletaStep(steps, 2, name)
            // fills the third step and sets App.NStepPrenotazione to 3.
            steps[n].Descrizione = descrizione;
            steps[n].Colore = (Color)Application.Current.Resources["PrimaryColor"];
            steps[n].Opacity = 0.5;
            App.NStepPrenotazione = n + 1;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The step counter is reset on every arrival, including a return from later pages.
            App.NStepPrenotazione = 0;
            // The services are read only while the list is empty. Returning here keeps the
            // selections already made, and RefreshCommand reads them again.
            if (ListaDaVisualizzare.Count == 0)
            {
                await CaricaPrestazioni();
            }
        }

        private async Task CaricaPrestazioni()
        {
            IsWaiting = true;
            // The postazioni are read and awaited before the services.
            await PrenotazioniService.LeggiPostazioni();
            var prestazioni = await PrestazioniService.GetPrestazioni();
            // Services whose Attivo is false are never offered. Refresh replaces the whole
            // collection with what the service returns.
            ListaDaVisualizzare = new ObservableCollection<Prestazione>(prestazioni.Where(p => p.Attivo));
            AggiornaAvanti();
            // Both flags are cleared, so the same method ends both the first load and a
            // pull-to-refresh.
            IsRefreshing = IsWaiting = false;
        }

        private void ScegliPrestazione(Prestazione prestazione)
        {
            if (prestazione == null)
            {
                return;
            }
            // A tap toggles the service: a second tap on the same service deselects it.
            prestazione.SelezioneAttiva = !prestazione.SelezioneAttiva;
            AggiornaAvanti();
        }

        private void ScegliOrdinamento(Ordinamento ordinamento)
        {
            _ordinamentoScelto = ordinamento;
            foreach (var item in ListaOrdinamenti)
            {
                // The chosen kind gets style 1, the highlight colour and full opacity. The other
                // kind gets style 0, no colour and half opacity.
                item.Stile = item == ordinamento ? 1 : 0;
                item.ColoreSfera = item == ordinamento ? Color.FromHex("#C19556") : Color.Transparent;
                item.Opacity = item == ordinamento ? 1 : 0.5;
            }
        }

        private List<Prestazione> Scelte => ListaDaVisualizzare.Where(p => p.SelezioneAttiva).ToList();

        private void AggiornaAvanti()
        {
            var scelte = Scelte;
            IsVisibleAvanti = scelte.Count > 0;
            TestoAvanti = "Avanti";
            // For example, services A of 30 minutes and B of 15 minutes give "A, B - 45 min.".
            // With nothing selected, the button is hidden.
            TestoAvantiDettaglio = string.Join(", ", scelte.Select(p => p.Descrizione)) + " - " + scelte.Sum(p => p.NMinuti) + " min.";
        }

        private async Task Avanti()
        {
            var scelte = Scelte;
            // Running the command with no service selected does nothing.
            if (scelte.Count == 0)
            {
                return;
            }
            CompletaStep(ListaStepsDaVisualizzare, 0, string.Join(", ", scelte.Select(p => p.Descrizione)));
            var parametri = new NavigationParameters
            {
                { "Prestazioni", scelte },
                { "step", ListaStepsDaVisualizzare }
            };
            // ID 1 is Periodica and goes to the periodic-date page. Otherwise, a value above 0
            // from LeggiBarbiereTimerPrenotazione sends the single booking to PrenotaQuando2. With
            // 0 or less, it goes to PrenotaData.
            if (_ordinamentoScelto.ID == 1)
            {
                await _navigationService.NavigateAsync("PrenotazionePeriodicaGiorno", parametri);
            }
            else if (await LeggiInformazioniMancanti.LeggiBarbiereTimerPrenotazione() > 0)
            {
                await _navigationService.NavigateAsync("PrenotaQuando2", parametri);
            }
            else
            {
                await _navigationService.NavigateAsync("PrenotaData", parametri);
            }
        }
    }
}
