using System;
using System.Collections.Generic;
using Prism.Mvvm;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>A service of the barber's price list (ListaPrestazioni).</summary>
    public class Prestazione : BindableBase
    {
        // Preferences keys of a layout saved on the device and of the date of its service to mark.
        public const string LAYOUT = "LayoutPrestazioni";
        public const string LAYOUT_AGGIORNAMENTO = "LayoutPrestazioniAggiornamento";

        public int ID { get; set; }

        public string Descrizione { get; set; }

        public string Tipo { get; set; }

        public string Immagine { get; set; }

        public int NMinuti { get; set; }

        public decimal Prezzo { get; set; }

        public decimal PrezzoMax { get; set; }

        public bool Attivo { get; set; }

        public bool Pacchetto { get; set; }

        public bool Staff { get; set; }

        public DateTime Data { get; set; }

        private bool _selezioneAttiva;
        public bool SelezioneAttiva
        {
            get { return _selezioneAttiva; }
            set { SetProperty(ref _selezioneAttiva, value); RaisePropertyChanged(nameof(ColoreTesto)); }
        }

        public Color ColoreTesto => SelezioneAttiva ? Color.FromHex("#C19556") : Color.White;

        // The price list's detail page: the long description and the photos.
        public string DescrizioneLunga { get; set; }

        public List<PrestazioneFoto> Foto { get; set; } = new List<PrestazioneFoto>();
    }
}
