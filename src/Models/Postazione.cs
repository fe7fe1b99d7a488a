/*
 * A chair as read from ListaPostazioni, plus the display state that a chooser and the day headers
 * use.
 */
using System;
using Prism.Mvvm;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>A chair of the barber's shop (ListaPostazioni); the colours mark the one chosen.</summary>
    public class Postazione : BindableBase
    {
        public int ID { get; set; }

        public string Descrizione { get; set; }

        public bool NonVisualizzareInAgenda { get; set; }

        /// <summary>
        /// The colours notify through SetProperty, so the chooser redraws when the chosen chair
        /// changes; the sphere starts transparent and the text white.
        /// </summary>
        private Color _coloreSfera = Color.Transparent;
        public Color ColoreSfera
        {
            get { return _coloreSfera; }
            set { SetProperty(ref _coloreSfera, value); }
        }

        private Color _coloreDescrizione = Color.White;
        public Color ColoreDescrizione
        {
            get { return _coloreDescrizione; }
            set { SetProperty(ref _coloreDescrizione, value); }
        }

        /// <summary>
        /// These day fields are plain properties without notification, so a view only shows them
        /// correctly if they are set before binding.
        /// </summary>
        public string DescrizioneGiorno { get; set; }

        public bool IsVisibleGiorno { get; set; }

        public DateTime Giorno { get; set; }
    }
}
