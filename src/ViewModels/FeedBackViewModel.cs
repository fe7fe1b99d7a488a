using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Polly;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;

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
                ActionCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand BackCommand => new DelegateCommand(async () => await _navigationService.GoBackAsync());

        public DelegateCommand SegmentChangedCommand => new DelegateCommand(() => DescrizioneEtichetta = Descrizioni[SelectedSegment]);

        /// <summary>
        /// An empty text cannot be sent.
        /// </summary>
        public DelegateCommand ActionCommand { get; }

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
            Analytics.TrackEvent("FeedBack | InviaFeedBack");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
  .Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
  {
      return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
  });
            var result = await policy.ExecuteAsync(async () =>
            {
                return await InviaFeedBack2();
            });
            return result;
        }

        private async Task<string> InviaFeedBack2()
        {
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/InviaFeedBack";
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "id_cliente", App.IDClienteCorrente },
                            { "tipo", Segmenti[SelectedSegment] },
                            { "testo", Testo }
                        };
                    var json = JsonConvert.SerializeObject(info);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync($"{url}", content);
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                IsWaiting = false;
            }
            if (error != null)
            {
                Analytics.TrackEvent("FeedBack | InviaFeedBack2 | KO");
                return "";
            }
            return risultato;
        }
    }
}
