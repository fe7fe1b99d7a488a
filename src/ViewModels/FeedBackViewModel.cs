/*
 * Sends a feedback message to the backend. The segmented control's index picks both the prompt
 * shown above the text and the type sent, taken from two parallel arrays. Typing updates Testo,
 * which re-evaluates whether ActionCommand can run. Invia awaits the send, then either thanks the
 * user and goes back or reports the failure.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Feedback to the app's maker: a kind (suggestion, problem, question) and a text, sent to the
    /// backend. "Invia" stays off while the text is empty.
    /// </summary>
    public class FeedBackViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        /// <summary>
        /// Indexed by SelectedSegment together with Descrizioni, so both arrays must keep the same
        /// order and length; e.g. segment 1 sends "Problema" and prompts "Descrivi il problema".
        /// </summary>
        private static readonly string[] Segmenti = { "Suggerimento", "Problema", "Domanda" };
        private static readonly string[] Descrizioni = { "Scrivi il tuo suggerimento", "Descrivi il problema", "Scrivi la tua domanda" };
        private bool _iswaiting;
        private int _selectedSegment;
        private string _descrizioneEtichetta = Descrizioni[0];
        private string _testo = "";

        public FeedBackViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            // Text made only of spaces counts as non-empty for this check.
            ActionCommand = new DelegateCommand(Invia, () => !string.IsNullOrEmpty(Testo));
        }

        public bool IsWaiting
        {
            get { return this._iswaiting; }
            set { SetProperty(ref this._iswaiting, value); }
        }

        public int SelectedSegment
        {
            get { return this._selectedSegment; }
            set { SetProperty(ref this._selectedSegment, value); }
        }

        public string DescrizioneEtichetta
        {
            get { return this._descrizioneEtichetta; }
            set { SetProperty(ref this._descrizioneEtichetta, value); }
        }

        public string Testo
        {
            get { return this._testo; }
            set
            {
                SetProperty(ref this._testo, value);
                // Without this call the button would keep the enabled state it had before the
                // edit.
                ActionCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand BackCommand => new DelegateCommand(async () => await _navigationService.GoBackAsync());

        /// <summary>
        /// Each read creates a new command; it copies the prompt for the current segment into the
        /// label.
        /// </summary>
        public DelegateCommand SegmentChangedCommand => new DelegateCommand(() => DescrizioneEtichetta = Descrizioni[SelectedSegment]);

        /// <summary>
        /// An empty text cannot be sent.
        /// </summary>
        public DelegateCommand ActionCommand { get; }

        /// <summary>
        /// Declared async void because it is a command action. Only the exact answer "OK" counts as
        /// sent; anything else, including no answer, shows the failure alert and keeps the page
        /// open.
        /// </summary>
        private async void Invia()
        {
            string esito = await InviaFeedBack();
            if (esito == "OK")
            {
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("FeedBack", "Grazie, il messaggio è stato inviato", "OK");
                await _navigationService.GoBackAsync();
            }
            else
            {
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("FeedBack", "Il messaggio non è stato inviato", "OK");
            }
        }

        private async Task<string> InviaFeedBack()
        {
            IsWaiting = true;
            string risultato = await RichiestaBackend.Chiama("InviaFeedBack", new Dictionary<string, string>
            {
                { "id_cliente", App.IDClienteCorrente },
                { "tipo", Segmenti[SelectedSegment] },
                { "testo", Testo }
            });
            IsWaiting = false;
            // A null answer becomes an empty string, which Invia treats as a failure.
            return risultato ?? "";
        }
    }
}
