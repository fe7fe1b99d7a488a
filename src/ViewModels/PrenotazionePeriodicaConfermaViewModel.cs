/*
 * Shows a one-text summary of the periodic booking chosen so far, built from the services, the
 * start date and the frequency received on the first arrival. Avanti passes the same parameters
 * and that date to PrenotaDataViewModel.ProseguiConData, which continues the booking from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;

namespace TeldeVex.ViewModels
{
    /// <summary>The periodic booking chosen; going on picks the time of its first appointment.</summary>
    public class PrenotazionePeriodicaConfermaViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private INavigationParameters _parametri;

        public PrenotazionePeriodicaConfermaViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            AvantiCommand = new DelegateCommand(async () =>
                await PrenotaDataViewModel.ProseguiConData(_navigationService, _parametri, _parametri.GetValue<DateTime>("Data")));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand AvantiCommand { get; }

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        private string _riepilogo;
        public string Riepilogo
        {
            get { return _riepilogo; }
            set { SetProperty(ref _riepilogo, value); }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // The summary is built only on the first arrival. A return from a later page leaves it
            // and the parameters as they were.
            if (_parametri == null)
            {
                _parametri = parameters;
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
                // This gives one line with the service names joined by commas. A second line
                // follows with "Dal ", the full weekday name in the current culture, the day and
                // month as dd/MM, then ", ogni " and the frequency's description.
                Riepilogo = string.Join(", ", parameters.GetValue<List<Prestazione>>("Prestazioni").Select(p => p.Descrizione))
                    + "\nDal " + parameters.GetValue<DateTime>("Data").ToString("dddd dd/MM")
                    + ", ogni " + parameters.GetValue<Frequenza>("Frequenza").descrizione;
            }
        }
    }
}
