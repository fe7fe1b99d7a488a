// Bookings and the free slots handed out, in the backend stand-in's state.
namespace Backend
{
    public partial class Stato
    {
        public List<Prenotazione> Prenotazioni { get; set; } = new List<Prenotazione>();

        // Slots handed out by ListaDisponibilitaGiorno: the ID of a slot is its index here + 1.
        public List<Fascia> Fasce { get; } = new List<Fascia>();

        /// <summary>The ID of the slot of a postazione starting at inizio (the same slot keeps its ID).</summary>
        public int IdFascia(int id_barbiere, int id_postazione, DateTime inizio)
        {
            var fascia = new Fascia(id_barbiere, id_postazione, inizio);
            int indice = Fasce.IndexOf(fascia);
            if (indice < 0)
            {
                Fasce.Add(fascia);
                indice = Fasce.Count - 1;
            }
            return indice + 1;
        }

        /// <summary>The slot with that ID (as ListaDisponibilitaGiorno gave it), or null.</summary>
        public Fascia TrovaFascia(int id)
        {
            return id > 0 && id <= Fasce.Count ? Fasce[id - 1] : null;
        }

        /// <summary>True when a booking, or a hold not yet expired, of that postazione covers the moment.</summary>
        public bool Occupata(int id_barbiere, int id_postazione, DateTime momento)
        {
            return Attive().Any(p => p.ID_Barbiere == id_barbiere && p.ID_Postazione == id_postazione
                && p.DataOra <= momento && momento < p.DataOra.AddMinutes(p.NMinuti));
        }

        /// <summary>True when a booking or a hold of another customer overlaps that time of the postazione.</summary>
        public bool Sovrapposta(int id_barbiere, int id_postazione, DateTime inizio, int minuti, int id_cliente)
        {
            return Attive().Any(p => p.ID_Barbiere == id_barbiere && p.ID_Postazione == id_postazione
                && !(p.Scadenza != null && p.ID_Cliente == id_cliente)
                && p.DataOra < inizio.AddMinutes(minuti) && inizio < p.DataOra.AddMinutes(p.NMinuti));
        }

        /// <summary>The bookings, and the holds not yet expired.</summary>
        public IEnumerable<Prenotazione> Attive()
        {
            return Prenotazioni.Where(p => p.Scadenza == null || p.Scadenza > DateTime.Now);
        }

        private void PreparaPrenotazioni()
        {
            foreach (var prenotazione in Prenotazioni.Where(p => p.Ora != null))
            {
                prenotazione.DataOra = DateTime.Today.AddDays(prenotazione.FraGiorni) + TimeSpan.Parse(prenotazione.Ora);
            }
        }
    }

    public record Fascia(int ID_Barbiere, int ID_Postazione, DateTime Inizio);

    public class Prenotazione
    {
        public int ID { get; set; }
        public int ID_Barbiere { get; set; }
        public int ID_Postazione { get; set; }
        public int ID_Cliente { get; set; }
        public int ID_Prestazione { get; set; }
        // Local wall-clock time of the start.
        public DateTime DataOra { get; set; }
        public int NMinuti { get; set; }
        public string Note { get; set; }
        // Days between the appointments of a periodic booking; 0 for a single one.
        public int Frequenza { get; set; }
        // Set on a hold (LockAppuntamento): the time is kept for the customer until then, and it is not yet a booking.
        public DateTime? Scadenza { get; set; }
        // Seed only: the day counted from today and the time, which give DataOra when the seed is loaded.
        public int FraGiorni { get; set; }
        public string Ora { get; set; }
    }
}
