using Prism.Mvvm;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>How often a periodic booking repeats, every NGiorni days.</summary>
    public class Frequenza : BindableBase
    {
        public int NGiorni { get; set; }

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
