/*
 * Loads the rows of one document from the backend and, while the page is open, sends row quantity
 * changes back. InitializeAsync takes the document from the navigation parameters, subscribes
 * SalvaRiga to AbbonamentiController.Aggiornamento and reads the rows; OnNavigatedFrom removes the
 * subscription. CaricaRighe and the refresh gesture share the _inLettura flag. SalvaRiga looks up
 * the changed row in the same ListaDaVisualizzare collection that CaricaRighe fills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Controllers;
using TeldeVex.Helpers;
using TeldeVex.Models;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The rows of one document. The page changes a row's quantity or removes it and tells AbbonamentiController;
    /// this view model, subscribed while the page is open, sends the row's new quantity (0 once removed) to the backend.
    /// </summary>
    public class DettaglioDocumentoViewModel : BindableBase, IInitializeAsync, INavigatedAware
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private DocumentoPerElenco _documento;
        private DateTime _data;
        private ObservableCollection<RigaDocumento> _listaDaVisualizzare = new ObservableCollection<RigaDocumento>();
        private bool _listaVuota;
        private bool _isWaiting;
        // The RefreshView runs RefreshCommand when IsWaiting turns true: this keeps one reading at a time.
        private bool _inLettura;

        public DettaglioDocumentoViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            RefreshCommand = new DelegateCommand(async () => await CaricaRighe());
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand RefreshCommand { get; }

        public DateTime Data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }

        public ObservableCollection<RigaDocumento> ListaDaVisualizzare
        {
            get { return _listaDaVisualizzare; }
            set { SetProperty(ref _listaDaVisualizzare, value); }
        }

        // The rows the page changes are the rows it shows.
        public ObservableCollection<RigaDocumento> Righe => ListaDaVisualizzare;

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

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Expects a DocumentoPerElenco under "documento", as GestioneDocumenti passes it;
            // _documento must be set before CaricaRighe or SalvaRiga read its ID.
            _documento = parameters.GetValue<DocumentoPerElenco>("documento");
            Data = _documento.Data;
            // Subscribed here and removed in OnNavigatedFrom, so this instance does not send rows
            // that change after the page is left.
            AbbonamentiController.Aggiornamento += SalvaRiga;
            await CaricaRighe();
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            AbbonamentiController.Aggiornamento -= SalvaRiga;
        }

        private async Task CaricaRighe()
        {
            // A second call while a reading is running returns at once instead of sending another
            // request.
            if (_inLettura)
            {
                return;
            }
            _inLettura = true;
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("ListaRigheDocumento", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_documento", _documento.ID.ToString() }
            });
            // On a null answer or the backend's error text the previous rows stay, and ListaVuota
            // is still recomputed from them.
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                ListaDaVisualizzare = JsonConvert.DeserializeObject<ObservableCollection<RigaDocumento>>(risposta);
            }
            ListaVuota = ListaDaVisualizzare.Count == 0;
            IsWaiting = false;
            // Cleared last, after the list and the flags are set, so a refresh can start again.
            _inLettura = false;
        }

        private async Task SalvaRiga(Abbonamenti abbonamento)
        {
            // Changes to other tables, or to rows of another document, are ignored.
            if (abbonamento.Tabella != Tabella.Documenti || abbonamento.TestataId != _documento.ID)
            {
                return;
            }
            // A removed row is no longer in Righe, so riga is null and the quantity sent is 0;
            // e.g. row 7 changed to 3 sends "3", while row 7 removed sends "0".
            var riga = Righe.FirstOrDefault(r => r.IdRiga == abbonamento.IdRiga);
            await RichiestaBackend.Chiama("AggiornaRigaDocumento", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_documento", abbonamento.TestataId.ToString() },
                { "id_riga", abbonamento.IdRiga.ToString() },
                { "quantita", (riga?.Quantita ?? 0).ToString() }
            });
        }
    }
}
