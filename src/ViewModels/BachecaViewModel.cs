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
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The board: the barber's text, written as HTML and read from the backend when the page opens.
    /// </summary>
    public class BachecaViewModel : BindableBase, IInitializeAsync
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private bool _iswaiting;
        private WebViewSource _testoHtmlWebViewSource;

        public BachecaViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }

        public bool IsWaiting
        {
            get { return this._iswaiting; }
            set { SetProperty(ref this._iswaiting, value); }
        }

        public WebViewSource TestoHtmlWebViewSource
        {
            get { return this._testoHtmlWebViewSource; }
            set { SetProperty(ref this._testoHtmlWebViewSource, value); }
        }

        public DelegateCommand BackCommand => new DelegateCommand(async () => await _navigationService.GoBackAsync());

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            TestoHtmlWebViewSource = new HtmlWebViewSource { Html = await LeggiBacheca() };
        }

        private async Task<string> LeggiBacheca()
        {
            Analytics.TrackEvent("Bacheca | LeggiBacheca");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
  .Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
  {
      return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
  });
            var result = await policy.ExecuteAsync(async () =>
            {
                return await LeggiBacheca2();
            });
            return result;
        }

        private async Task<string> LeggiBacheca2()
        {
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/LeggiBacheca";
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "id_barbiere", App.ID_Barbiere }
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
                Analytics.TrackEvent("Bacheca | LeggiBacheca2 | KO");
                return "";
            }
            return risultato;
        }
    }
}
