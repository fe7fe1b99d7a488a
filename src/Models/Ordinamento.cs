using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>
    /// Una voce di una scelta orizzontale (ordinamento del listino, pagamento della merce): la sfera e il
    /// testo sono evidenziati quando la voce è scelta.
    /// </summary>
    public class Ordinamento
    {
        public string descrizione { get; set; }
        public Color ColoreSfera { get; set; }
        public double Opacity { get; set; }
        public Color ColorePeriodo { get; set; }
    }
}
