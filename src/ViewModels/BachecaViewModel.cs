/*
 * Shows the barber's board as HTML. When Prism initializes the page, InitializeAsync asks the
 * backend function LeggiBacheca for the text of App.ID_Barbiere and wraps it in an
 * HtmlWebViewSource, while IsWaiting drives the busy indicator during the call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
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
            // The source is assigned only after the reply arrives, so the web view stays blank
            // until then.
            TestoHtmlWebViewSource = new HtmlWebViewSource { Html = await LeggiBacheca() };
        }

        private async Task<string> LeggiBacheca()
        {
            IsWaiting = true;
            // The barber is sent under "id_barbiere", not under the "id" key that the booking
            // calls use.
            string risultato = await RichiestaBackend.Chiama("LeggiBacheca", new Dictionary<string, string>
            {
                { "id_barbiere", App.ID_Barbiere }
            });
            IsWaiting = false;
            // A null reply becomes an empty page, so Html is never null.
            return risultato ?? "";
        }
    }
}
