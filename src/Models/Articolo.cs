using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>
    /// Un articolo del listino del barbiere, come lo manda il backend.
    /// </summary>
    public class Articolo
    {
        public int ID { get; set; }
        public string Descrizione { get; set; }
        public string Immagine { get; set; }
        public decimal PrezzoVendita { get; set; }
        public bool InOfferta { get; set; }
        public decimal PrezzoVenditaInOfferta { get; set; }
        public bool IsVisibleActivityIndicator { get; set; }
        // A document row's article (DettaglioDocumento): its name and colour.
        public string Nome { get; set; }
        public string CodiceColore { get; set; }
    }
}
