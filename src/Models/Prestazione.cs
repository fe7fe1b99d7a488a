using System.Collections.Generic;

namespace TeldeVex.Models
{
    /// <summary>
    /// Una prestazione del listino del barbiere, con le sue foto.
    /// </summary>
    public class Prestazione
    {
        public int ID { get; set; }
        public string Descrizione { get; set; }
        public string DescrizioneLunga { get; set; }
        public string Immagine { get; set; }
        public decimal Prezzo { get; set; }
        public int NMinuti { get; set; }
        public List<PrestazioneFoto> Foto { get; set; } = new List<PrestazioneFoto>();
    }
}
