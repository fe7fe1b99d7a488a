/*
 * A bindable step of the booking progress bar; every property notifies through SetProperty, so the
 * bar redraws as each choice is made.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>One step of the booking's steps bar: what was chosen so far and which step comes next.</summary>
    public class Step : BindableBase
    {
        private int _ordine;
        public int Ordine
        {
            get { return _ordine; }
            set { SetProperty(ref _ordine, value); }
        }

        /// <summary>
        /// A step starts fully opaque with white text and no description; the booking pages change
        /// these as the customer moves between steps.
        /// </summary>
        private double _opacity = 1;
        public double Opacity
        {
            get { return _opacity; }
            set { SetProperty(ref _opacity, value); }
        }

        private Color _colore = Color.White;
        public Color Colore
        {
            get { return _colore; }
            set { SetProperty(ref _colore, value); }
        }

        private string _descrizione;
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetProperty(ref _descrizione, value); }
        }
    }
}
