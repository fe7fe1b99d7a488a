/*
 * Loads a barber's price list of services from the backend and shows it sorted by the key the user
 * picks. InitializeAsync decides whose list to load, Aggiorna fetches it and deserializes it into
 * _prestazioni, and Visualizza rebuilds both the sorted list and the three sort chips from
 * _prestazioni and _ordinamentoScelto. Pull-to-refresh goes through Aggiorna and picking a sort
 * key goes straight to Visualizza, so the shown list is always a new sorted copy of _prestazioni.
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
    /// Il listino delle prestazioni di un barbiere, ordinato per nome, prezzo o durata.
    /// </summary>
    public class ListinoPrestazioniViewModel : BindableBase, IInitializeAsync
    {
        INavigationService _navigationService;
        IDialogService _dialogService;
        private int _id_barbiere;
        private bool _sonoInFirstPage;
        /// <summary>
        /// Starts empty so that Visualizza shows an empty list when the first load gets a null
        /// reply.
        /// </summary>
        private List<Prestazione> _prestazioni = new List<Prestazione>();
        /// <summary>
        /// Sort key compared as text with the chip labels; any value other than "Prezzo" or
        /// "Durata" sorts by description, which is how the default "Nome" works.
        /// </summary>
        private string _ordinamentoScelto = "Nome";
        private ObservableCollection<Ordinamento> _listaOrdinamenti;
        private ObservableCollection<Prestazione> _listaDaVisualizzare;
        private bool _isRefreshing;
        private bool _isWaiting;

        public ListinoPrestazioniViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            // Aggiorna sets IsRefreshing back to false when it ends, which stops the refresh
            // state.
            RefreshCommand = new DelegateCommand(async () => await Aggiorna());
            SelectOrdinamentoCommand = new DelegateCommand<Ordinamento>(ordinamento =>
            {
                // Only the key changes; Visualizza re-sorts the list already held, with no backend
                // call.
                _ordinamentoScelto = ordinamento.descrizione;
                Visualizza();
            });
            // The tapped service goes to the detail page under the key "prestazione".
            SelectItemCommand = new DelegateCommand<Prestazione>(async prestazione =>
                await _navigationService.NavigateAsync("DettaglioPrestazione", new NavigationParameters { { "prestazione", prestazione } }));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand<Ordinamento> SelectOrdinamentoCommand { get; }
        public DelegateCommand<Prestazione> SelectItemCommand { get; }

        public ObservableCollection<Ordinamento> ListaOrdinamenti
        {
            get { return _listaOrdinamenti; }
            set { SetProperty(ref _listaOrdinamenti, value); }
        }

        public ObservableCollection<Prestazione> ListaDaVisualizzare
        {
            get { return _listaDaVisualizzare; }
            set { SetProperty(ref _listaDaVisualizzare, value); }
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

        /// <summary>
        /// Dalla FirstPage il cliente non ha ancora un barbiere: il listino è quello di id_barbiere.
        /// Altrimenti è quello del barbiere del cliente.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // A missing key leaves _sonoInFirstPage false, so the barber then comes from
            // App.ID_Barbiere.
            parameters.TryGetValue("_sonoInFirstPage", out _sonoInFirstPage);
            if (_sonoInFirstPage)
                parameters.TryGetValue("id_barbiere", out _id_barbiere);
            else
                int.TryParse(App.ID_Barbiere, out _id_barbiere);
            // IsWaiting covers only the first load; later reloads report through IsRefreshing
            // instead.
            IsWaiting = true;
            await Aggiorna();
            IsWaiting = false;
        }

        private async Task Aggiorna()
        {
            var risposta = await RichiestaBackend.Chiama("ListinoPrestazioni", new Dictionary<string, string> { { "id_barbiere", _id_barbiere.ToString() } });
            // On a null reply _prestazioni keeps its previous contents, so a failed refresh leaves
            // the old list shown.
            if (risposta != null)
                _prestazioni = JsonConvert.DeserializeObject<List<Prestazione>>(risposta);
            Visualizza();
            IsRefreshing = false;
        }

        private void Visualizza()
        {
            // OrderBy is stable, so services with equal price or duration keep the backend order;
            // with "Durata", services of 30, 15 and 45 minutes show as 15, 30, 45.
            var ordinate = _ordinamentoScelto == "Prezzo" ? _prestazioni.OrderBy(p => p.Prezzo)
                : _ordinamentoScelto == "Durata" ? _prestazioni.OrderBy(p => p.NMinuti)
                : _prestazioni.OrderBy(p => p.Descrizione);
            ListaDaVisualizzare = new ObservableCollection<Prestazione>(ordinate);
            // The chips are rebuilt each time so that the chosen one stands out: the chosen key
            // gets the "Giallo" resource colour and opacity 1, the other two a transparent sphere,
            // white label and opacity 0.5.
            ListaOrdinamenti = new ObservableCollection<Ordinamento>(new[] { "Nome", "Prezzo", "Durata" }.Select(d => new Ordinamento
            {
                descrizione = d,
                ColoreSfera = d == _ordinamentoScelto ? (Color)Application.Current.Resources["Giallo"] : Color.Transparent,
                ColorePeriodo = d == _ordinamentoScelto ? (Color)Application.Current.Resources["Giallo"] : Color.White,
                Opacity = d == _ordinamentoScelto ? 1 : 0.5
            }));
        }
    }
}
