/*
 * Runs a Prism dialog for picking a phone prefix from a fixed table. The constructor fills the
 * list unfiltered, and FiltroCommand reapplies the search text and resizes the list to fit.
 * Choosing a prefix or closing raises RequestClose with the result under "PrefissoScelto". The
 * close button returns the value that OnDialogOpened stored.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TeldeVex.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The prefix dialog: the list of prefixes, filtered by the search text; a choice closes the dialog with
    /// PrefissoScelto, the close button hands back the prefix it was opened with.
    /// </summary>
    public class DialogPrefissiViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Height given to each row when Filtra sizes the list.
        /// </summary>
        const double AltezzaRiga = 80;

        static readonly Prefisso[] Prefissi =
        {
            new Prefisso { Nazione = "Italia", Valore = "+39" },
            new Prefisso { Nazione = "San Marino", Valore = "+378" },
            new Prefisso { Nazione = "Svizzera", Valore = "+41" },
            new Prefisso { Nazione = "Francia", Valore = "+33" },
            new Prefisso { Nazione = "Regno Unito", Valore = "+44" },
            new Prefisso { Nazione = "Germania", Valore = "+49" },
            new Prefisso { Nazione = "Spagna", Valore = "+34" },
            new Prefisso { Nazione = "Austria", Valore = "+43" },
            new Prefisso { Nazione = "Stati Uniti", Valore = "+1" },
        };

        string _prefissoIniziale;

        public event Action<IDialogParameters> RequestClose;

        public DialogPrefissiViewModel()
        {
            CloseCommand = new DelegateCommand(() => Chiudi(_prefissoIniziale));
            FiltroCommand = new DelegateCommand(Filtra);
            // Hands back the chosen prefix's Valore, e.g. "+41".
            SelectItemCommand = new DelegateCommand<Prefisso>(prefisso => Chiudi(prefisso.Valore));
            Filtra();
        }

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand FiltroCommand { get; }
        public DelegateCommand<Prefisso> SelectItemCommand { get; }

        public bool IsVisibleSearchBarForiOS => Device.RuntimePlatform == Device.iOS;

        private string _testoRicerca;
        public string TestoRicerca
        {
            get { return _testoRicerca; }
            set { SetProperty(ref _testoRicerca, value); }
        }

        private ObservableCollection<Prefisso> _listaPrefissi;
        public ObservableCollection<Prefisso> ListaPrefissi
        {
            get { return _listaPrefissi; }
            set { SetProperty(ref _listaPrefissi, value); }
        }

        private double _heightCollectionView;
        public double HeightCollectionView
        {
            get { return _heightCollectionView; }
            set { SetProperty(ref _heightCollectionView, value); }
        }

        /// <summary>Keeps the prefixes whose country or value contains the search text.</summary>
        void Filtra()
        {
            // A null search counts as empty, and an empty string is found in every Nazione, so all
            // nine prefixes show.
            var testo = (TestoRicerca ?? "").Trim();
            // The country match ignores case in the current culture, while the value match is a
            // plain Contains; e.g. "+3" keeps +39, +378, +33 and +34.
            ListaPrefissi = new ObservableCollection<Prefisso>(Prefissi.Where(p =>
                p.Nazione.IndexOf(testo, StringComparison.CurrentCultureIgnoreCase) >= 0 || p.Valore.Contains(testo)));
            // Four rows give 4 × 80 = 320, and all nine give 720.
            HeightCollectionView = ListaPrefissi.Count * AltezzaRiga;
        }

        void Chiudi(string prefisso)
        {
            // The dialog service closes the dialog when RequestClose is raised; with no handler
            // attached, nothing happens.
            RequestClose?.Invoke(new DialogParameters { { "PrefissoScelto", prefisso } });
        }

        /// <summary>
        /// Closing is never refused.
        /// </summary>
        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Kept so the close button can return the prefix unchanged.
            _prefissoIniziale = parameters.GetValue<string>("PrefissoScelto");
        }
    }
}
