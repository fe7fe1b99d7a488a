using Prism.Mvvm;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>One choice of a horizontal chooser (a sorting, a kind of booking): the dot and the colours mark the one chosen.</summary>
    public class Ordinamento : BindableBase
    {
        public int ID { get; set; }

        public string Testo { get; set; }

        private int _stile;
        public int Stile
        {
            get { return _stile; }
            set { SetProperty(ref _stile, value); }
        }

        private Color _coloreSfera = Color.Transparent;
        public Color ColoreSfera
        {
            get { return _coloreSfera; }
            set { SetProperty(ref _coloreSfera, value); }
        }

        private double _opacity = 0.5;
        public double Opacity
        {
            get { return _opacity; }
            set { SetProperty(ref _opacity, value); }
        }

        private Color _colorePeriodo = Color.White;
        public Color ColorePeriodo
        {
            get { return _colorePeriodo; }
            set { SetProperty(ref _colorePeriodo, value); }
        }

        public string descrizione { get; set; }
    }
}
