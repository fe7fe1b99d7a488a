/*
 * Shows a summary of the booking built from the navigation parameters and, on confirmation, sends
 * the booking to the backend. OnNavigatedTo stores the first parameters it receives in _parametri
 * and builds Riepilogo from them; Conferma reads the same parameters again to fill the request. A
 * reply that parses as an integer counts as success: the held appointment is unlocked, a
 * confirmation is shown and navigation returns to the root; any other reply reports the slot as
 * taken and stays on the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using TeldeVex.Services;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>The choice made, to confirm: confirming stores the booking on the backend.</summary>
    public class PrenotaConfermaViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private INavigationParameters _parametri;

        public PrenotaConfermaViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            ConfermaCommand = new DelegateCommand(async () => await Conferma());
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand ConfermaCommand { get; }

        private string _riepilogo;
        public string Riepilogo
        {
            get { return _riepilogo; }
            set { SetProperty(ref _riepilogo, value); }
        }

        private bool _isNotWaiting = true;
        public bool IsNotWaiting
        {
            get { return _isNotWaiting; }
            set { SetProperty(ref _isNotWaiting, value); }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only the first arrival counts; coming back to this page keeps the original
            // parameters and summary.
            if (_parametri != null)
            {
                return;
            }
            _parametri = parameters;
            var postazione = parameters.GetValue<Postazione>("Postazione");
            // Summary lines in order: services joined by commas, weekday and date in the current
            // culture with the slot, the workstation if one is set, the customer's name, then the
            // repeat interval when "Frequenza" is present.
            Riepilogo = string.Join(", ", parameters.GetValue<List<Prestazione>>("Prestazioni").Select(p => p.Descrizione))
                + "\n" + parameters.GetValue<DateTime>("Data").ToString("dddd dd/MM") + " " + parameters.GetValue<FasciaConNPostazioni>("Fascia").Descrizione
                + (postazione == null ? "" : "\n" + postazione.Descrizione)
                + "\n" + parameters.GetValue<string>("Nome_ClienteCheStaPrenotando")
                + (parameters.ContainsKey("Frequenza") ? "\nOgni " + parameters.GetValue<Frequenza>("Frequenza").descrizione : "");
        }

        private async Task Conferma()
        {
            // IsNotWaiting stays false for the whole backend call.
            IsNotWaiting = false;
            var prestazioni = _parametri.GetValue<List<Prestazione>>("Prestazioni");
            var fascia = _parametri.GetValue<FasciaConNPostazioni>("Fascia");
            // Only the slot's first availability id is sent; the time is the slot start as hh:mm
            // and nminuti sums the chosen services, so services of 30 and 15 minutes send "45";
            // frequenza is the interval in days, or 0 with no repeat.
            string risposta = await PrenotazioniService.Chiama("InserisciPrenotazione", new Dictionary<string, string>
            {
                { "id_barbiere", App.ID_Barbiere },
                { "id_disponibilita", fascia.ID_Disponibilita[0].ToString() },
                { "data", _parametri.GetValue<DateTime>("Data").ToString("yyyy-MM-dd") },
                { "ora", fascia.Inizio.ToString(@"hh\:mm") },
                { "nminuti", prestazioni.Sum(p => p.NMinuti).ToString() },
                { "prestazioni", string.Join(",", prestazioni.Select(p => p.ID)) },
                { "descrizione", string.Join(", ", prestazioni.Select(p => p.Descrizione)) },
                { "id_cliente", _parametri.GetValue<string>("ID_ClienteCheStaPrenotando") },
                { "nome_cliente", _parametri.GetValue<string>("Nome_ClienteCheStaPrenotando") },
                { "frequenza", (_parametri.GetValue<Frequenza>("Frequenza")?.NGiorni ?? 0).ToString() }
            });
            IsNotWaiting = true;
            // Any reply that is not an integer, null included, is taken to mean the slot is no
            // longer free.
            if (!int.TryParse(risposta, out _))
            {
                await Application.Current.MainPage.DisplayAlert("Prenotazione", "L'orario scelto non è più disponibile, scegline un altro per favore", "OK");
                return;
            }
            // The slot held in PrenotaQuando is now booked: its countdown stops.
            var appuntamento = _parametri.GetValue<PrenotazioneInChiaro>("Appuntamento");
            // Without an "Appuntamento" parameter GetValue gives null and this step is skipped.
            if (appuntamento != null)
            {
                appuntamento.Locked = false;
            }
            await Application.Current.MainPage.DisplayAlert("Prenotazione", "Prenotazione confermata", "OK");
            // Going back to the root drops every booking page from the stack.
            await _navigationService.GoBackToRootAsync();
        }
    }
}
