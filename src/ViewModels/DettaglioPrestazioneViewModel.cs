/*
 * Shows one price-list service passed in through navigation: its text fields read straight from
 * _prestazione, and its photos feed the gallery page.
 */
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Il dettaglio di una prestazione del listino; una foto apre la galleria.
    /// </summary>
    public class DettaglioPrestazioneViewModel : BindableBase, IInitialize
    {
        INavigationService _navigationService;
        IDialogService _dialogService;
        private Prestazione _prestazione = new Prestazione();

        public DettaglioPrestazioneViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            // The tapped photo is not passed on; the gallery receives the whole ListaFoto
            // collection.
            SelectItemCommand = new DelegateCommand<PrestazioneFoto>(async foto =>
                await _navigationService.NavigateAsync("Galleria", new NavigationParameters { { "ListaFoto", ListaFoto } }));
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand<PrestazioneFoto> SelectItemCommand { get; }

        public string Immagine => _prestazione.Immagine;
        public string Descrizione => _prestazione.Descrizione;
        public string DescrizioneLunga => _prestazione.DescrizioneLunga;
        public decimal Prezzo => _prestazione.Prezzo;
        public int NMinuti => _prestazione.NMinuti;
        public ObservableCollection<PrestazioneFoto> ListaFoto { get; private set; } = new ObservableCollection<PrestazioneFoto>();
        /// <summary>
        /// Computed on read, so it follows ListaFoto only when a change is raised for it, as
        /// Initialize does.
        /// </summary>
        public bool IsVisibleListaFoto => ListaFoto.Count > 0;

        public void Initialize(INavigationParameters parameters)
        {
            // Expects a Prestazione under "prestazione"; its Foto list is copied into a new
            // collection.
            _prestazione = parameters.GetValue<Prestazione>("prestazione");
            ListaFoto = new ObservableCollection<PrestazioneFoto>(_prestazione.Foto);
            // An empty property name tells the bindings that every property changed, so all the
            // read-through properties above refresh at once.
            RaisePropertyChanged(string.Empty);
        }
    }
}
