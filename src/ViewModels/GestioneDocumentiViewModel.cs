/*
 * Lists the customer's documents for the current barber and reads them again from the backend
 * every time the page is shown. A tap navigates to DettaglioDocumento with the tapped document as
 * a parameter, and "+" opens ListinoArticoli. The refresh gesture and OnNavigatedTo both go
 * through CaricaDocumenti, which the _inLettura flag keeps to one request at a time.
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

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The customer's orders with their totals; a tap opens one in DettaglioDocumento, "+" starts a new one from
    /// the articles' price list.
    /// </summary>
    public class GestioneDocumentiViewModel : BindableBase, INavigatedAware
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private ObservableCollection<DocumentoPerElenco> _listaDaVisualizzare = new ObservableCollection<DocumentoPerElenco>();
        private bool _listaVuota;
        private bool _isWaiting;
        // The RefreshView runs RefreshCommand when IsWaiting turns true: this keeps one reading at a time.
        private bool _inLettura;

        public GestioneDocumentiViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            RefreshCommand = new DelegateCommand(async () => await CaricaDocumenti());
            // The price list is where a new order starts.
            AddCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("ListinoArticoli"));
            SelectItemCommand = new DelegateCommand<DocumentoPerElenco>(async documento =>
                await _navigationService.NavigateAsync("DettaglioDocumento", new NavigationParameters { { "documento", documento } }));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand AddCommand { get; }
        public DelegateCommand<DocumentoPerElenco> SelectItemCommand { get; }

        public ObservableCollection<DocumentoPerElenco> ListaDaVisualizzare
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

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>Reads the list when the page opens, and again on the way back from a document.</summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            await CaricaDocumenti();
        }

        private async Task CaricaDocumenti()
        {
            // Returning here also leaves IsWaiting alone, so the reading already running still
            // ends the spinner.
            if (_inLettura)
            {
                return;
            }
            _inLettura = true;
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("ListaDocumentiCliente", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_barbiere", App.ID_Barbiere }
            });
            // On a null answer or the backend's error text the last list stays, and ListaVuota
            // follows it.
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                // Replacing the whole collection raises ListaDaVisualizzare's change, so the list
                // view rebinds.
                ListaDaVisualizzare = JsonConvert.DeserializeObject<ObservableCollection<DocumentoPerElenco>>(risposta);
            }
            ListaVuota = ListaDaVisualizzare.Count == 0;
            IsWaiting = false;
            // Cleared only after the flags are set, so a new reading cannot start partway through
            // the update.
            _inLettura = false;
        }
    }
}
