/*
 * View model of the cart page. It loads the customer's cart rows from the backend on
 * initialization and removes a row after the customer confirms. Both paths go through Leggi, which
 * adds the neutral customer id and the barber id and replaces the whole list with the rows the
 * backend returns.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using TeldeVex.Helpers;
using TeldeVex.Models;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// Le righe del carrello del cliente e il loro totale; toccare una riga la toglie dal carrello.
    /// La pagina lo crea da sé.
    /// </summary>
    public class CarrelloViewModel : BindableBase, IInitializeAsync
    {
        private ObservableCollection<RigaCarrello> _listaRighe = new ObservableCollection<RigaCarrello>();
        private bool _isWaiting;

        public CarrelloViewModel()
        {
            // A tap on a row hands that RigaCarrello to Togli.
            SelectItemCommand = new DelegateCommand<RigaCarrello>(async riga => await Togli(riga));
        }

        public DelegateCommand<RigaCarrello> SelectItemCommand { get; }

        public ObservableCollection<RigaCarrello> ListaRighe
        {
            get { return _listaRighe; }
            // Totale is derived, so it is refreshed only when the whole collection is replaced;
            // adding or removing items in place would leave it stale.
            set { SetProperty(ref _listaRighe, value); RaisePropertyChanged(nameof(Totale)); }
        }

        /// <summary>
        /// Sums the amounts the backend sent, for example rows of 10 and 3 give 13; nothing here
        /// multiplies price by quantity.
        /// </summary>
        public decimal Totale => ListaRighe.Sum(r => r.Importo);

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        /// <summary>
        /// The first load calls "Carrello" with only the two ids that Leggi adds.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            await Leggi("Carrello", new Dictionary<string, string>());
        }

        private async Task Togli(RigaCarrello riga)
        {
            // A "No" answer changes nothing; a "Sì" sends the article's id and shows the cart as
            // the backend returns it.
            if (await Application.Current.MainPage.DisplayAlert("Carrello", "Togliere " + riga.Descrizione + " dal carrello?", "Sì", "No"))
                await Leggi("TogliDalCarrello", new Dictionary<string, string> { { "id_articolo", riga.ID_Articolo.ToString() } });
        }

        /// <summary>
        /// The ids are added to the caller's dictionary with Add, so every call needs a fresh
        /// dictionary; a reused one would already hold the keys and Add would throw.
        /// </summary>
        private async Task Leggi(string funzione, Dictionary<string, string> info)
        {
            IsWaiting = true;
            info.Add("id_clienteneutro", App.ID_ClienteNeutro);
            info.Add("id_barbiere", App.ID_Barbiere);
            var risposta = await RichiestaBackend.Chiama(funzione, info);
            // On a null reply the previous rows stay shown.
            if (risposta != null)
                ListaRighe = JsonConvert.DeserializeObject<ObservableCollection<RigaCarrello>>(risposta);
            IsWaiting = false;
        }
    }
}
