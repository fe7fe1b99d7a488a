/*
 * Lets the user pick a repeat interval of 7, 14, 21 or 28 days and one of the next seven days,
 * then opens PrenotazionePeriodicaConferma with both values and every parameter this page first
 * arrived with. The constructor builds both lists and preselects the first interval. OnNavigatedTo
 * keeps only the first set of parameters and the step list inside them. Picking a day marks step 1
 * of that list as done, with the date and interval label, before navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>A periodic booking: every how many days, and the day of the first appointment.</summary>
    public class PrenotazionePeriodicaGiornoViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// The parameters of the first arrival on this page, copied into every forward navigation;
        /// null until OnNavigatedTo runs, so a day can only be picked after it.
        /// </summary>
        private INavigationParameters _parametri;
        private Frequenza _frequenza;

        public PrenotazionePeriodicaGiornoViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            FrequenzaCommand = new DelegateCommand<Frequenza>(ScegliFrequenza);
            SelectItemCommand = new DelegateCommand<Giorno>(async giorno =>
            {
                // A day of 5 March with the 14-day interval gives "05/03 14 gg", where "/" becomes
                // the current culture's date separator.
                PrenotaViewModel.CompletaStep(ListaStepsDaVisualizzare, 1, giorno.Data.ToString("dd/MM") + " " + _frequenza.descrizione);
                // Frequenza and Data go in first, and the parameters received on arrival are
                // appended after them.
                var avanti = new NavigationParameters { { "Frequenza", _frequenza }, { "Data", giorno.Data } };
                foreach (var parametro in _parametri)
                {
                    avanti.Add(parametro.Key, parametro.Value);
                }
                await _navigationService.NavigateAsync("PrenotazionePeriodicaConferma", avanti);
            });
            // Each interval's label is its day count plus " gg", so 7 gives "7 gg".
            ListaFrequenze = new[] { 7, 14, 21, 28 }.Select(n => new Frequenza { NGiorni = n, descrizione = n + " gg" }).ToList();
            // Range(1, 7) gives the days from tomorrow to a week from today, so today is never
            // offered; "dddd" writes the full day name in the current culture.
            ListaGiorniDaVisualizzare = Enumerable.Range(1, 7).Select(n => DateTime.Today.AddDays(n))
                .Select(data => new Giorno { Data = data, Descrizione = data.ToString("dddd dd/MM") }).ToList();
            // Preselecting the first entry means _frequenza is never null when a day is picked,
            // and the 7-day entry starts highlighted.
            ScegliFrequenza(ListaFrequenze[0]);
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand<Frequenza> FrequenzaCommand { get; }
        public DelegateCommand<Giorno> SelectItemCommand { get; }

        public List<Frequenza> ListaFrequenze { get; }

        public List<Giorno> ListaGiorniDaVisualizzare { get; }

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        public bool IsWaiting => false;

        /// <summary>
        /// Records the choice and restyles the whole list: the chosen entry gets the #C19556 dot at
        /// full opacity, every other entry a transparent dot at half opacity.
        /// </summary>
        private void ScegliFrequenza(Frequenza frequenza)
        {
            _frequenza = frequenza;
            foreach (var item in ListaFrequenze)
            {
                item.ColoreSfera = item == frequenza ? Color.FromHex("#C19556") : Color.Transparent;
                item.Opacity = item == frequenza ? 1 : 0.5;
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only the first arrival stores parameters and steps, so coming back from the
            // confirmation page keeps the original ones.
            if (_parametri == null)
            {
                _parametri = parameters;
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
            }
            // Runs on every arrival, returns included.
            App.NStepPrenotazione = 1;
        }
    }
}
