/*
 * Lists the postazioni that are shown in the agenda so the customer can pick one. Picking one
 * marks the third step with its name, then opens PrenotaQuando with the postazione and all the
 * parameters received from the earlier pages. The first arrival keeps those parameters and builds
 * the list. Every arrival puts the step counter back to 2.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;

namespace TeldeVex.ViewModels
{
    /// <summary>With whom: the postazioni of the shop.</summary>
    public class PrenotaSceltaPostazioneViewModel : BindableBase, INavigatedAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDialogService _dialogService;
        private INavigationParameters _parametri;

        public PrenotaSceltaPostazioneViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            SelectItemCommand = new DelegateCommand<Postazione>(async postazione =>
            {
                // Index 2 is the third step. CompletaStep also moves App.NStepPrenotazione on to
                // 3.
                PrenotaViewModel.CompletaStep(ListaStepsDaVisualizzare, 2, postazione.Descrizione);
                // The chosen postazione comes first, followed by everything received, including
                // the shared step list.
                var avanti = new NavigationParameters { { "Postazione", postazione } };
                foreach (var parametro in _parametri)
                {
                    avanti.Add(parametro.Key, parametro.Value);
                }
                await _navigationService.NavigateAsync("PrenotaQuando", avanti);
            });
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand<Postazione> SelectItemCommand { get; }

        private IList<Step> _listaStepsDaVisualizzare;
        public IList<Step> ListaStepsDaVisualizzare
        {
            get { return _listaStepsDaVisualizzare; }
            set { SetProperty(ref _listaStepsDaVisualizzare, value); }
        }

        private List<Postazione> _listaDaVisualizzare;
        public List<Postazione> ListaDaVisualizzare
        {
            get { return _listaDaVisualizzare; }
            set { SetProperty(ref _listaDaVisualizzare, value); }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // _parametri is the first-visit flag. Coming back from a later page keeps the list and
            // the parameters from the first arrival.
            if (_parametri == null)
            {
                _parametri = parameters;
                ListaStepsDaVisualizzare = parameters.GetValue<IList<Step>>("step");
                // Postazioni flagged NonVisualizzareInAgenda are left out of the choice.
                ListaDaVisualizzare = App.ElencoPostazioni.Where(p => !p.NonVisualizzareInAgenda).ToList();
            }
            App.NStepPrenotazione = 2;
        }
    }
}
