/*
 * Loads the customer's points, the points needed for the next prize and that prize's description
 * from SituazionePuntiCliente, for App's customer and barber, into bindable properties. The load
 * starts in the constructor without being awaited. The values appear when it ends and stay 0 or
 * null if the reply is missing or an error.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Helpers;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// First tab of Premi: the customer's points and the points and description of the next prize.
    /// </summary>
    public class SituazionePremiViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private int _nPunti;
        private int _nPuntiProssimo;
        private string _descrizioneProssimo;
        private bool _isWaiting;

        public SituazionePremiViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            // The page is built without waiting for the load; the properties change later through
            // SetProperty, and the bindings follow them.
            _ = CaricaSituazione();
        }

        public DelegateCommand BackCommand { get; }

        public int NPunti
        {
            get { return _nPunti; }
            set { SetProperty(ref _nPunti, value); }
        }

        public int NPuntiProssimo
        {
            get { return _nPuntiProssimo; }
            set { SetProperty(ref _nPuntiProssimo, value); }
        }

        public string DescrizioneProssimo
        {
            get { return _descrizioneProssimo; }
            set { SetProperty(ref _descrizioneProssimo, value); }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        private async Task CaricaSituazione()
        {
            IsWaiting = true;
            string risposta = await RichiestaBackend.Chiama("SituazionePuntiCliente", new Dictionary<string, string>
            {
                { "id_clienteneutro", App.ID_ClienteNeutro },
                { "id_barbiere", App.ID_Barbiere }
            });
            // A null reply or the backend's error text skips parsing, which leaves the earlier
            // values. NPunti and NPuntiProssimo must be numbers for the int casts.
            if (risposta != null && risposta != "Ci sono stati dei problemi")
            {
                var situazione = JObject.Parse(risposta);
                NPunti = (int)situazione["NPunti"];
                NPuntiProssimo = (int)situazione["NPuntiProssimo"];
                DescrizioneProssimo = (string)situazione["DescrizioneProssimo"];
            }
            IsWaiting = false;
        }
    }
}
