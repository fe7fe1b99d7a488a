/*
 * Loads the goods recipient and the payment options from backend function LeggiDestinatario when
 * Prism initialises the page, shows them as bindable fields and a list of payment entries, and
 * sends the edited values to SalvaDestinatario. The chosen payment is held only as a description
 * string in _pagamentoScelto. VisualizzaPagamenti rebuilds the whole list from _pagamenti whenever
 * that choice changes, so the highlighting comes from string comparison. IsWaiting is true while
 * each backend call runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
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
    /// Il destinatario della merce ordinata e il modo di pagarla, letti dal backend e salvati su di esso.
    /// </summary>
    public class ProfiloDestinatarioViewModel : BindableBase, IInitializeAsync
    {
        INavigationService _navigationService;
        IDialogService _dialogService;
        /// <summary>
        /// Payment descriptions from the backend; empty until InitializeAsync reads them, so the
        /// list built before that is empty.
        /// </summary>
        private List<string> _pagamenti = new List<string>();
        /// <summary>
        /// A description that matches none of _pagamenti leaves every entry unhighlighted.
        /// </summary>
        private string _pagamentoScelto;
        private ObservableCollection<Ordinamento> _listaPagamentoMerce;
        private string _destinatario, _destinatarioIndirizzo, _destinatarioComune, _destinatarioCAP, _destinatarioProvincia;
        private bool _isVisibleConferma;
        private bool _isWaiting;

        public ProfiloDestinatarioViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            AboutCommand = new DelegateCommand(async () => await _navigationService.NavigateAsync("About"));
            SaveCommand = new DelegateCommand(async () => await Salva());
            // The tapped entry's descrizione becomes the choice, and a fresh list replaces the old
            // one instead of restyling it.
            SelectPagamentoMerceCommand = new DelegateCommand<Ordinamento>(pagamento =>
            {
                _pagamentoScelto = pagamento.descrizione;
                VisualizzaPagamenti();
            });
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand AboutCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand<Ordinamento> SelectPagamentoMerceCommand { get; }

        public string Destinatario
        {
            get { return _destinatario; }
            set { SetProperty(ref _destinatario, value); }
        }

        public string DestinatarioIndirizzo
        {
            get { return _destinatarioIndirizzo; }
            set { SetProperty(ref _destinatarioIndirizzo, value); }
        }

        public string DestinatarioComune
        {
            get { return _destinatarioComune; }
            set { SetProperty(ref _destinatarioComune, value); }
        }

        public string DestinatarioCAP
        {
            get { return _destinatarioCAP; }
            set { SetProperty(ref _destinatarioCAP, value); }
        }

        public string DestinatarioProvincia
        {
            get { return _destinatarioProvincia; }
            set { SetProperty(ref _destinatarioProvincia, value); }
        }

        public ObservableCollection<Ordinamento> ListaPagamentoMerce
        {
            get { return _listaPagamentoMerce; }
            set { SetProperty(ref _listaPagamentoMerce, value); }
        }

        /// <summary>
        /// Vero quando il destinatario si conferma per un ordine (dal carrello).
        /// </summary>
        public bool IsVisibleConferma
        {
            get { return _isVisibleConferma; }
            set { SetProperty(ref _isVisibleConferma, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // A missing parameter leaves conferma false; Carrello's Destinatario button opens this
            // page with IsVisibleConferma=true in its query.
            parameters.TryGetValue("IsVisibleConferma", out bool conferma);
            IsVisibleConferma = conferma;
            IsWaiting = true;
            var risposta = await RichiestaBackend.Chiama("LeggiDestinatario", new Dictionary<string, string> { { "id_clienteneutro", App.ID_ClienteNeutro } });
            // The spinner is turned off before the null check, so a failed call still stops it,
            // and the fields keep their earlier values.
            IsWaiting = false;
            if (risposta == null)
                return;
            // The reply is a JSON object; a missing string key casts to null, which leaves that
            // field empty.
            var dati = JObject.Parse(risposta);
            Destinatario = (string)dati["Destinatario"];
            DestinatarioIndirizzo = (string)dati["DestinatarioIndirizzo"];
            DestinatarioComune = (string)dati["DestinatarioComune"];
            DestinatarioCAP = (string)dati["DestinatarioCAP"];
            DestinatarioProvincia = (string)dati["DestinatarioProvincia"];
            _pagamentoScelto = (string)dati["PagamentoMerce"];
            // Pagamenti must be an array of strings.
            _pagamenti = dati["Pagamenti"].ToObject<List<string>>();
            VisualizzaPagamenti();
        }

        /// <summary>
        /// With ["Contanti", "Carta"] and "Carta" chosen, Carta gets the Giallo resource for its
        /// dot and period colour at opacity 1, while Contanti gets a transparent dot, white and
        /// 0.5. Giallo must exist in the application resources, or the lookup throws.
        /// </summary>
        private void VisualizzaPagamenti()
        {
            ListaPagamentoMerce = new ObservableCollection<Ordinamento>(_pagamenti.Select(p => new Ordinamento
            {
                descrizione = p,
                ColoreSfera = p == _pagamentoScelto ? (Color)Application.Current.Resources["Giallo"] : Color.Transparent,
                ColorePeriodo = p == _pagamentoScelto ? (Color)Application.Current.Resources["Giallo"] : Color.White,
                Opacity = p == _pagamentoScelto ? 1 : 0.5
            }));
        }

        private async Task Salva()
        {
            IsWaiting = true;
            // Sends the current field values; unedited fields go back as loaded.
            var risposta = await RichiestaBackend.Chiama("SalvaDestinatario", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "destinatario", Destinatario },
                { "indirizzo", DestinatarioIndirizzo },
                { "comune", DestinatarioComune },
                { "cap", DestinatarioCAP },
                { "provincia", DestinatarioProvincia },
                { "pagamento", _pagamentoScelto }
            });
            IsWaiting = false;
            // A null reply ends here with no message, and the page stays open.
            if (risposta == null)
                return;
            // Any text other than "OK" is backend error text and is shown as the alert message;
            // only "OK" confirms and goes back.
            if (risposta != "OK")
            {
                await Application.Current.MainPage.DisplayAlert("Destinatario", risposta, "OK");
                return;
            }
            await Application.Current.MainPage.DisplayAlert("Destinatario", "Destinatario salvato", "OK");
            await _navigationService.GoBackAsync();
        }
    }
}
