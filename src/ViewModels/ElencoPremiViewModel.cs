/*
 * Loads the barber's prize list once, starting the request from the constructor without awaiting
 * it. Each JSON entry is mapped into a Premio with its colour, description and points.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;
using TeldeVex.Models;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Second tab of Premi: the prizes the barber offers and the points each needs.
    /// </summary>
    public class ElencoPremiViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private ObservableCollection<Premio> _listaPremi = new ObservableCollection<Premio>();
        private bool _listaPremiIsVisible;
        private bool _isWaiting;

        public ElencoPremiViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            // The discard lets the constructor return while the prizes load; IsWaiting drives the
            // spinner in the meantime.
            _ = CaricaPremi();
        }

        public DelegateCommand BackCommand { get; }

        public ObservableCollection<Premio> ListaPremi
        {
            get { return _listaPremi; }
            set { SetProperty(ref _listaPremi, value); }
        }

        public bool ListaPremiIsVisible
        {
            get { return _listaPremiIsVisible; }
            set { SetProperty(ref _listaPremiIsVisible, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        private async Task CaricaPremi()
        {
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("ListaPremi", new Dictionary<string, string>
            {
                { "id_barbiere", App.ID_Barbiere }
            });
            // On a null answer or the error text the list stays as it was, which is empty on the
            // first load, so ListaPremiIsVisible turns false.
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                // Each element needs Colore as a hex string, e.g. "#FF0000", plus Descrizione and
                // an integer NPunti; the explicit casts read those JSON tokens.
                ListaPremi = new ObservableCollection<Premio>(JArray.Parse(risposta).Select(premio => new Premio
                {
                    Colore = Color.FromHex((string)premio["Colore"]),
                    Descrizione = (string)premio["Descrizione"],
                    NPunti = (int)premio["NPunti"]
                }));
            }
            // Set after the list, so the page shows it only when at least one prize arrived.
            ListaPremiIsVisible = ListaPremi.Count > 0;
            IsWaiting = false;
        }
    }
}
