/*
 * Shows the backend's chat page: the WebView binds to HtmlSource, and the back button pops the
 * navigation stack.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The chat: a web page of the salon's backend shown in the page's WebView.
    /// </summary>
    public class ChatBotViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;

        public ChatBotViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Built once, when the view model is created, from App.IndirizzoSalonBackend with
        /// "/chatbot" appended.
        /// </summary>
        public WebViewSource HtmlSource { get; } = new UrlWebViewSource { Url = App.IndirizzoSalonBackend + "/chatbot" };

        /// <summary>
        /// Each read of this property creates a new command.
        /// </summary>
        public DelegateCommand BackCommand => new DelegateCommand(async () => await _navigationService.GoBackAsync());
    }
}
