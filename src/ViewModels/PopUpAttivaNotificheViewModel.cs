using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Essentials;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Shown when notifications are off: open the phone's settings for the app, or go on without.
    /// </summary>
    public class PopUpAttivaNotificheViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;

        public PopUpAttivaNotificheViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }

        public DelegateCommand VaiAImpostazioniCommand => new DelegateCommand(() => AppInfo.ShowSettingsUI());

        public DelegateCommand UsaSenzaNotificheCommand => new DelegateCommand(async () => await _navigationService.GoBackAsync());
    }
}
