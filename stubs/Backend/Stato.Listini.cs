// Price lists, carts and goods recipients, in the backend stand-in's state.
namespace Backend
{
    public partial class Stato
    {
        public Listini Listini { get; set; } = new Listini();
    }

    public class Listini
    {
        // What the barbers' services and articles have beyond Barbieri[].Prestazioni/Articoli.
        public List<SchedaPrestazione> SchedePrestazioni { get; set; } = new List<SchedaPrestazione>();
        public List<Offerta> Offerte { get; set; } = new List<Offerta>();
        // How goods can be paid, in the order they are offered.
        public List<string> Pagamenti { get; set; } = new List<string>();
        public List<RigaCarrello> Carrelli { get; set; } = new List<RigaCarrello>();
        public List<Destinatario> Destinatari { get; set; } = new List<Destinatario>();
    }

    public class SchedaPrestazione
    {
        public int ID_Barbiere { get; set; }
        public int ID_Prestazione { get; set; }
        public string DescrizioneLunga { get; set; }
        public string Immagine { get; set; }
        public List<string> Foto { get; set; } = new List<string>();
    }

    public class Offerta
    {
        public int ID_Barbiere { get; set; }
        public int ID_Articolo { get; set; }
        public decimal Prezzo { get; set; }
    }

    public class RigaCarrello
    {
        public int ID_Cliente { get; set; }
        public int ID_Barbiere { get; set; }
        public int ID_Articolo { get; set; }
        public int Quantita { get; set; }
    }

    public class Destinatario
    {
        public int ID_Cliente { get; set; }
        public string Nome { get; set; }
        public string Indirizzo { get; set; }
        public string Comune { get; set; }
        public string CAP { get; set; }
        public string Provincia { get; set; }
        public string Pagamento { get; set; }
    }
}
