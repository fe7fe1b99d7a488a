// The barbers' prizes, the customers' points balances and the prizes they have won, in the backend stand-in's state.
namespace Backend
{
    public partial class Stato
    {
        public DatiPremi Premi { get; set; } = new DatiPremi();

        /// <summary>The customer's points at that barber (0 when none are recorded).</summary>
        public int SaldoPunti(int id_cliente, int id_barbiere)
        {
            return Premi.Saldi.FirstOrDefault(s => s.ID_Cliente == id_cliente && s.ID_Barbiere == id_barbiere)?.Punti ?? 0;
        }
    }

    public class DatiPremi
    {
        public List<Premio> Catalogo { get; set; } = new List<Premio>();
        public List<SaldoPunti> Saldi { get; set; } = new List<SaldoPunti>();
        public List<PremioVinto> Vinti { get; set; } = new List<PremioVinto>();
    }

    public class Premio
    {
        public int ID { get; set; }
        public int ID_Barbiere { get; set; }
        public string Descrizione { get; set; }
        public int NPunti { get; set; }
        // "#RRGGBB"
        public string Colore { get; set; }
    }

    public class SaldoPunti
    {
        public int ID_Cliente { get; set; }
        public int ID_Barbiere { get; set; }
        public int Punti { get; set; }
    }

    public class PremioVinto
    {
        public int ID_Cliente { get; set; }
        public int ID_Premio { get; set; }
        public DateTime Data { get; set; }
        public bool Consegnato { get; set; }
    }
}
