/*
 * Shows the barber's article price list with a text search, an offers-only toggle and a cart
 * badge. Aggiorna loads every article into _articoli, and Filtra rebuilds ListaDaVisualizzare from
 * it each time the search text, the toggle or the data change. Cart calls go through
 * LeggiCarrello, whose answer is the cart's rows and sets the badge count; they run only when
 * App.ID_ClienteNeutro is set. _appenaAperta keeps the cart from being read twice when the page
 * first opens.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Il listino degli articoli del barbiere: ricerca per testo, filtro delle offerte e carrello.
    /// </summary>
    public class ListinoArticoliViewModel : BindableBase, IInitializeAsync, INavigatedAware
    {
        INavigationService _navigationService;
        IDialogService _dialogService;
        /// <summary>
        /// Holds all articles from the last successful read; the shown list is rebuilt from it by
        /// Filtra.
        /// </summary>
        private List<Articolo> _articoli = new List<Articolo>();
        private ObservableCollection<Articolo> _listaDaVisualizzare = new ObservableCollection<Articolo>();
        private string _testoRicerca;
        private bool _onSaleIsVisible = true;
        private bool _isEmptyList;
        private bool _isRefreshing;
        private bool _isWaiting;
        private int _nRigheCarrello;
        private bool _appenaAperta;

        public ListinoArticoliViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            CarrelloCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("Carrello"));
            FiltroCommand = new DelegateCommand<TextChangedEventArgs>(e =>
            {
                // With no event args the bound TestoRicerca is used; the field is written
                // directly, so no change is raised for TestoRicerca.
                _testoRicerca = e?.NewTextValue ?? TestoRicerca;
                Filtra();
            });
            OnSaleCommand = new DelegateCommand(() =>
            {
                // Flipping the flag first means Filtra sees the new state.
                OnSaleIsVisible = !OnSaleIsVisible;
                Filtra();
            });
            RefreshCommand = new DelegateCommand(async () => await Aggiorna());
            SelectItemCommand = new DelegateCommand<Articolo>(async articolo => await MettiNelCarrello(articolo));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand CarrelloCommand { get; }
        public DelegateCommand<TextChangedEventArgs> FiltroCommand { get; }
        public DelegateCommand OnSaleCommand { get; }
        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand<Articolo> SelectItemCommand { get; }

        public bool IsVisibleCarrello => !string.IsNullOrEmpty(App.ID_ClienteNeutro);
        public bool IsVisibleSearchBarForiOS => Device.RuntimePlatform == Device.iOS;
        public bool IsVisibleNRighe => NRigheCarrello > 0;

        public int NRigheCarrello
        {
            get { return _nRigheCarrello; }
            // Also raises IsVisibleNRighe, which is computed from this count.
            set { SetProperty(ref _nRigheCarrello, value); RaisePropertyChanged(nameof(IsVisibleNRighe)); }
        }

        public string TestoRicerca
        {
            get { return _testoRicerca; }
            set { SetProperty(ref _testoRicerca, value); }
        }

        /// <summary>
        /// Vero quando il filtro delle offerte è spento (si vede l'icona bianca).
        /// </summary>
        public bool OnSaleIsVisible
        {
            get { return _onSaleIsVisible; }
            set { SetProperty(ref _onSaleIsVisible, value); }
        }

        public ObservableCollection<Articolo> ListaDaVisualizzare
        {
            get { return _listaDaVisualizzare; }
            set { SetProperty(ref _listaDaVisualizzare, value); }
        }

        public bool IsEmptyList
        {
            get { return _isEmptyList; }
            set { SetProperty(ref _isEmptyList, value); }
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            IsWaiting = true;
            _appenaAperta = true;
            // Without a neutral client ID there is no cart, so only the articles are read.
            if (IsVisibleCarrello)
                await LeggiCarrello("Carrello", new Dictionary<string, string>());
            await Aggiorna();
            IsWaiting = false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Aperta la pagina, il carrello è già stato letto; al ritorno dal carrello il numero delle righe può essere cambiato.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The first call after InitializeAsync only clears the flag, because the cart was just
            // read there.
            if (_appenaAperta)
                _appenaAperta = false;
            else if (IsVisibleCarrello)
                await LeggiCarrello("Carrello", new Dictionary<string, string>());
        }

        private async Task Aggiorna()
        {
            var risposta = await RichiestaBackend.Chiama("ListinoArticoli", new Dictionary<string, string> { { "id_barbiere", App.ID_Barbiere } });
            // A null answer keeps the previous articles; Filtra still runs, and IsRefreshing is
            // reset to end the pull-to-refresh spinner.
            if (risposta != null)
                _articoli = JsonConvert.DeserializeObject<List<Articolo>>(risposta);
            Filtra();
            IsRefreshing = false;
        }

        private void Filtra()
        {
            var testo = _testoRicerca ?? "";
            // An article stays when its description contains the text, ignoring case, and either
            // the offers filter is off or the article is in offer; e.g. the text "gel" with the
            // filter on keeps only offered articles whose description contains "gel" in any case.
            ListaDaVisualizzare = new ObservableCollection<Articolo>(_articoli.Where(a =>
                (a.Descrizione ?? "").IndexOf(testo, System.StringComparison.CurrentCultureIgnoreCase) >= 0 && (OnSaleIsVisible || a.InOfferta)));
            IsEmptyList = ListaDaVisualizzare.Count == 0;
        }

        private async Task MettiNelCarrello(Articolo articolo)
        {
            if (!IsVisibleCarrello)
                return;
            // The article ID is added to the request; the answer is the updated cart, so the badge
            // updates from the same call.
            await LeggiCarrello("AggiungiAlCarrello", new Dictionary<string, string> { { "id_articolo", articolo.ID.ToString() } });
        }

        /// <summary>
        /// Le funzioni del carrello rendono le sue righe: il badge ne mostra il numero.
        /// </summary>
        private async Task LeggiCarrello(string funzione, Dictionary<string, string> info)
        {
            // Add throws on a duplicate key, so each call needs a fresh dictionary without these
            // two keys, as every caller here passes.
            info.Add("id_clienteneutro", App.ID_ClienteNeutro);
            info.Add("id_barbiere", App.ID_Barbiere);
            var risposta = await RichiestaBackend.Chiama(funzione, info);
            if (risposta != null)
                NRigheCarrello = JsonConvert.DeserializeObject<List<RigaCarrello>>(risposta).Count;
        }
    }
}
