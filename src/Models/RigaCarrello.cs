namespace TeldeVex.Models
{
    /// <summary>
    /// Una riga del carrello: l'articolo, il prezzo unitario, la quantità e l'importo (prezzo per quantità).
    /// </summary>
    public class RigaCarrello
    {
        public int ID_Articolo { get; set; }
        public string Descrizione { get; set; }
        public string Immagine { get; set; }
        public decimal Prezzo { get; set; }
        public int Quantita { get; set; }
        public decimal Importo { get; set; }
    }
}
