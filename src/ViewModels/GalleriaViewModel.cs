/*
 * Shows the photo list passed from a service's detail page, with a flag that hides the list when
 * it is empty.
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
    /// Le foto di una prestazione, a tutto schermo.
    /// </summary>
    public class GalleriaViewModel : BindableBase, IInitialize
    {
        INavigationService _navigationService;
        IDialogService _dialogService;
        private ObservableCollection<PrestazioneFoto> _listaFoto = new ObservableCollection<PrestazioneFoto>();

        public GalleriaViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
        }

        public DelegateCommand BackCommand { get; }

        public ObservableCollection<PrestazioneFoto> ListaFoto
        {
            get { return _listaFoto; }
            // Raising IsVisibleListaFoto here keeps the computed flag in step whenever the
            // collection is replaced.
            set { SetProperty(ref _listaFoto, value); RaisePropertyChanged(nameof(IsVisibleListaFoto)); }
        }

        /// <summary>
        /// An empty collection hides the photo list.
        /// </summary>
        public bool IsVisibleListaFoto => ListaFoto.Count > 0;

        public void Initialize(INavigationParameters parameters)
        {
            // Reads the collection that DettaglioPrestazione sends under "ListaFoto"; the setter
            // then refreshes the visibility flag.
            ListaFoto = parameters.GetValue<ObservableCollection<PrestazioneFoto>>("ListaFoto");
        }
    }
}
