/*
 * Turns a calendar pick into a result for the page that opened the popup: the first date added by
 * the selection becomes SelectedDate, and a date from today onward is sent back under the key
 * "Data" while the popup closes.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Syncfusion.SfCalendar.XForms;

namespace TeldeVex.ViewModels
{
    /// <summary>Another date from the calendar: the date picked goes back to the page that opened it.</summary>
    public class PopUpSceltaDataViewModel : BindableBase
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;

        public PopUpSceltaDataViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            NavigateBackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            ValueChangedCommand = new DelegateCommand<object>(async argomenti =>
            {
                // Any other argument, or a change that adds no date, keeps the previous
                // SelectedDate.
                if (argomenti is SelectionChangedEventArgs cambio && cambio.DateAdded?.Count > 0)
                {
                    SelectedDate = cambio.DateAdded[0];
                }
                // A past date keeps the popup open; because SelectedDate starts at today, an event
                // that adds no date closes it and returns today.
                if (SelectedDate >= DateTime.Today)
                {
                    await _navigationService.GoBackAsync(new NavigationParameters { { "Data", SelectedDate } });
                }
            });
        }

        public DelegateCommand NavigateBackCommand { get; }
        public DelegateCommand<object> ValueChangedCommand { get; }

        private DateTime _selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            // Only the date part is kept, so the check against today ignores the time of day.
            set { SetProperty(ref _selectedDate, value.Date); }
        }
    }
}
