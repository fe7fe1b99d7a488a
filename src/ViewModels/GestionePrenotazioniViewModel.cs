/*
 * Lists the customer's bookings with the current barber and lets the customer cancel one after
 * confirming. InitializeAsync and the refresh gesture load the list through CaricaPrenotazioni. A
 * tap goes to Cancella, which asks for confirmation, sends the cancel request and removes the
 * booking locally on success. Both calls share _inChiamata, so a load and a sent cancel do not
 * overlap, and IsVisiblePrenota hides "+" when there is no barber.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.Resources;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The customer's bookings: a tap on one offers to cancel it (a locked one can no longer be cancelled),
    /// "+" starts a new booking.
    /// </summary>
    public class GestionePrenotazioniViewModel : BindableBase, IInitializeAsync
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private ObservableCollection<PrenotazioneInChiaro> _listaDaVisualizzare = new ObservableCollection<PrenotazioneInChiaro>();
        private bool _listaVuota;
        private bool _isWaiting;
        private bool _isVisiblePrenota;
        // The RefreshView runs RefreshCommand when IsWaiting turns true: this keeps one call to the backend at a time.
        private bool _inChiamata;

        public GestionePrenotazioniViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            RefreshCommand = new DelegateCommand(async () => await CaricaPrenotazioni());
            AddCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("Prenota"));
            SelectItemCommand = new DelegateCommand<PrenotazioneInChiaro>(async prenotazione => await Cancella(prenotazione));
            // A new booking needs the barber the customer is associated with.
            IsVisiblePrenota = !string.IsNullOrEmpty(App.ID_Barbiere) && App.ID_Barbiere != "0";
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand AddCommand { get; }
        public DelegateCommand<PrenotazioneInChiaro> SelectItemCommand { get; }

        public ObservableCollection<PrenotazioneInChiaro> ListaDaVisualizzare
        {
            get { return _listaDaVisualizzare; }
            set { SetProperty(ref _listaDaVisualizzare, value); }
        }

        public bool ListaVuota
        {
            get { return _listaVuota; }
            set { SetProperty(ref _listaVuota, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        public bool IsVisiblePrenota
        {
            get { return _isVisiblePrenota; }
            set { SetProperty(ref _isVisiblePrenota, value); }
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            await CaricaPrenotazioni();
        }

        private async Task CaricaPrenotazioni()
        {
            // A load or cancel in progress makes this call return at once.
            if (_inChiamata)
            {
                return;
            }
            _inChiamata = true;
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("ListaPrenotazioniCliente", new Dictionary<string, string>
            {
                { "id_barbiere", App.ID_Barbiere },
                { "id_clienteneutro", App.ID_ClienteNeutro }
            });
            // On a null answer or the error text the current list stays; ListaVuota is recomputed
            // either way.
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                ListaDaVisualizzare = JsonConvert.DeserializeObject<ObservableCollection<PrenotazioneInChiaro>>(risposta);
            }
            ListaVuota = ListaDaVisualizzare.Count == 0;
            IsWaiting = false;
            _inChiamata = false;
        }

        private async Task Cancella(PrenotazioneInChiaro prenotazione)
        {
            // A null item, a locked booking or a call already running is ignored before anything
            // is asked.
            if (prenotazione == null || prenotazione.Locked || _inChiamata)
            {
                return;
            }
            // Both {1:...} placeholders format the same DataOra, first as day/month/year and then
            // as hours:minutes.
            string domanda = string.Format("Vuoi cancellare la prenotazione di {0} del {1:dd/MM/yyyy} alle {1:HH:mm}?", prenotazione.Prestazione, prenotazione.DataOra);
            // DisplayAlert with two buttons returns true for the first one, AppResources.Si.
            if (!await App.Current.MainPage.DisplayAlert(AppResources.Prenotazioni, domanda, AppResources.Si, AppResources.No))
            {
                return;
            }
            // Set only after the user confirms, so the question itself does not block a refresh.
            _inChiamata = true;
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("CancellaPrenotazione", new Dictionary<string, string>
            {
                { "id_barbiere", App.ID_Barbiere },
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_prenotazione", prenotazione.ID.ToString() }
            });
            // Cleared before the result is handled, so the error alert does not hold the flag.
            IsWaiting = false;
            _inChiamata = false;
            // Only "OK" removes the booking, and only from the shown list, without reloading; any
            // other non-null answer is shown as the message, and a null answer shows nothing.
            if (risposta == "OK")
            {
                ListaDaVisualizzare.Remove(prenotazione);
                ListaVuota = ListaDaVisualizzare.Count == 0;
            }
            else if (risposta != null)
            {
                await App.Current.MainPage.DisplayAlert(AppResources.Prenotazioni, risposta, AppResources.AlertOK);
            }
        }
    }
}
