/*
 * Backs the page that shows the agenda of the coming days, with the countdown state that page
 * binds to. On the first arrival it keeps the chosen services and the shared step list from the
 * navigation parameters. On every arrival it puts the booking's step counter back to 1. Show turns
 * the waiting animation on, leaving the page turns it off, and going back stops the Stopwatch when
 * one has been set.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>When: the agenda of the next days by postazione, which the page builds; a countdown reloads it.</summary>
    public class PrenotaQuando2ViewModel : BindableBase, INavigatedAware
    {
        internal readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// The field and the one below are internal, so other code in the assembly can read and set
        /// them directly without change notification.
        /// </summary>
        internal int _timerValue;
        internal int _nSeconds;
        /// <summary>
        /// Both values are fixed when the view model is built. The name is read from Preferences
        /// once and defaults to an empty string.
        /// </summary>
        internal string _ID_ClienteCheStaPrenotando = App.ID_ClienteNeutro;
        internal string _Nome_ClienteCheStaPrenotando = Preferences.Get("Nome", "");

        public PrenotaQuando2ViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () =>
            {
                // The null-conditional call allows going back before any Stopwatch has been
                // assigned.
                Stopwatch?.Stop();
                await _navigationService.GoBackAsync();
            });
        }

        public DelegateCommand BackCommand { get; }

        public Stopwatch Stopwatch { get; set; }

        public List<Prestazione> ElencoPrestazioni { get; private set; }

        private bool _timerIsActive;
        public bool TimerIsActive
        {
            get { return _timerIsActive; }
            set { SetProperty(ref _timerIsActive, value); }
        }

        private Color _timerTextColor = Color.Transparent;
        public Color TimerTextColor
        {
            get { return _timerTextColor; }
            set { SetProperty(ref _timerTextColor, value); }
        }

        private bool _isVisibleClockBlack;
        public bool IsVisibleClockBlack
        {
            get { return _isVisibleClockBlack; }
            set { SetProperty(ref _isVisibleClockBlack, value); }
        }

        private Color _coloreTestoTimer;
        public Color ColoreTestoTimer
        {
            get { return _coloreTestoTimer; }
            set { SetProperty(ref _coloreTestoTimer, value); }
        }

        private int _time;
        public int Time
        {
            get { return _time; }
            set { SetProperty(ref _time, value); }
        }

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        /// <summary>Shows the waiting animation while the next page opens.</summary>
        public void Show(string messaggio)
        {
            // IsWaiting stays true until OnNavigatedFrom clears it when the page is left.
            IsWaiting = true;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            IsWaiting = false;
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // ElencoPrestazioni acts as the first-visit flag. On a return from a later page, the
            // services and steps already held are kept, not read again.
            if (ElencoPrestazioni == null)
            {
                ElencoPrestazioni = parameters.GetValue<List<Prestazione>>("Prestazioni");
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
            }
            // This is set on every arrival, so returning here resets the booking's step counter to
            // this page.
            App.NStepPrenotazione = 1;
        }
    }
}
