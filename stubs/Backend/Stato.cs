// State of the backend stand-in, kept in memory: seed.json fills it (each top-level key the property of the same name).
// The data of each part of the app (Documenti, Home, Listini, Premi, Prenotazioni) is in its own partial file Stato.<Part>.cs.
using System.Text.Json;

namespace Backend
{
    public partial class Stato
    {
        // Every endpoint runs under this lock (see Server.Funzione).
        public readonly object Blocco = new object();

        public List<Barbiere> Barbieri { get; set; } = new List<Barbiere>();
        public List<Cliente> Clienti { get; set; } = new List<Cliente>();

        public static Stato Carica(string percorso)
        {
            var opzioni = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            var stato = JsonSerializer.Deserialize<Stato>(File.ReadAllText(percorso), opzioni);
            stato.PreparaPrenotazioni();
            return stato;
        }

        public Barbiere TrovaBarbiere(int id)
        {
            return Barbieri.FirstOrDefault(b => b.ID == id);
        }

        public Cliente TrovaCliente(int id)
        {
            return Clienti.FirstOrDefault(c => c.ID == id);
        }
    }

    public class Barbiere
    {
        public int ID { get; set; }
        public string Guid { get; set; }
        public string Nome { get; set; }
        public string PayPalID { get; set; }
        public int MinutiFascia { get; set; } = 30;
        public int SecondiTimerPrenotazione { get; set; }
        public List<Postazione> Postazioni { get; set; } = new List<Postazione>();
        // Opening hours per day of the week, e.g. "Monday": ["09:00-13:00", "14:00-19:00"]; a missing day is closed.
        public Dictionary<DayOfWeek, List<string>> Orari { get; set; } = new Dictionary<DayOfWeek, List<string>>();
        public List<Prestazione> Prestazioni { get; set; } = new List<Prestazione>();
        public List<Articolo> Articoli { get; set; } = new List<Articolo>();

        /// <summary>The opening intervals of that day, in order.</summary>
        public List<(TimeSpan Inizio, TimeSpan Fine)> Aperture(DateTime giorno)
        {
            if (!Orari.TryGetValue(giorno.DayOfWeek, out var fasce))
            {
                return new List<(TimeSpan, TimeSpan)>();
            }
            return fasce.Select(f => f.Split('-')).Select(p => (TimeSpan.Parse(p[0]), TimeSpan.Parse(p[1]))).OrderBy(f => f.Item1).ToList();
        }
    }

    public class Postazione
    {
        public int ID { get; set; }
        public string Descrizione { get; set; }
    }

    public class Prestazione
    {
        public int ID { get; set; }
        public string Descrizione { get; set; }
        public decimal Prezzo { get; set; }
        public int Minuti { get; set; }
    }

    public class Articolo
    {
        public int ID { get; set; }
        public string Descrizione { get; set; }
        public decimal Prezzo { get; set; }
    }

    public class Cliente
    {
        public int ID { get; set; }
        public string Guid { get; set; }
        public string Prefisso { get; set; }
        public string NCellulare { get; set; }
        // The six-digit PIN.
        public string Password { get; set; }
        public string Nome { get; set; }
        public string Cognome { get; set; }
        public string Email { get; set; }
        public string FacebookID { get; set; }
        public string FacebookPhotoURL { get; set; }
        public string AppleUserID { get; set; }
        // "S" registration completed (phone confirmed), "N" taken in charge.
        public string StatoRegistrazione { get; set; } = "N";
        public int BarbiereScelto { get; set; }
        // Barber ID -> the customer's ID at that barber.
        public Dictionary<int, int> Iscrizioni { get; set; } = new Dictionary<int, int>();
    }
}
