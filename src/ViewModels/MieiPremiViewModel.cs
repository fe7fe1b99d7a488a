/*
 * Loads the prizes the customer has won from the backend as soon as the view model is built, and
 * exposes them with a flag saying whether there are any. CaricaPremiCliente is started from the
 * constructor without being awaited, so the page can appear before the list arrives, with
 * IsWaiting true while the call runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Third tab of Premi: the prizes the customer has won, and whether each was handed over.
    /// </summary>
    public class MieiPremiViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        /// <summary>
        /// Starts as an empty collection so that the Count check below works when the reply is null
        /// or the error text.
        /// </summary>
        private ObservableCollection<PremioCliente> _listaPremiCliente = new ObservableCollection<PremioCliente>();
        private bool _listaMieiPremiIsVisible;
        private bool _isWaiting;

        public MieiPremiViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            _ = CaricaPremiCliente();
        }

        public DelegateCommand BackCommand { get; }

        public ObservableCollection<PremioCliente> ListaPremiCliente
        {
            get { return _listaPremiCliente; }
            set { SetProperty(ref _listaPremiCliente, value); }
        }

        public bool ListaMieiPremiIsVisible
        {
            get { return _listaMieiPremiIsVisible; }
            set { SetProperty(ref _listaMieiPremiIsVisible, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        private async Task CaricaPremiCliente()
        {
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("ListaPremiCliente", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_barbiere", App.ID_Barbiere }
            });
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                // The whole collection is replaced rather than filled, so the new object reaches
                // the binding through SetProperty.
                ListaPremiCliente = JsonConvert.DeserializeObject<ObservableCollection<PremioCliente>>(risposta);
            }
            // With no prizes, or after a failed call, the list is hidden.
            ListaMieiPremiIsVisible = ListaPremiCliente.Count > 0;
            IsWaiting = false;
        }
    }
}
