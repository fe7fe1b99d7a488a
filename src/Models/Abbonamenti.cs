using System;

namespace TeldeVex.Models
{
    /// <summary>
    /// The tables whose rows the app changes.
    /// </summary>
    public enum Tabella
    {
        Documenti
    }

    /// <summary>
    /// Event arguments: which row of which table changed, handed to the subscribers by AbbonamentiController.
    /// </summary>
    public class Abbonamenti : EventArgs
    {
        public Abbonamenti(Tabella tabella, int testataId, int idRiga)
        {
            Tabella = tabella;
            TestataId = testataId;
            IdRiga = idRiga;
        }

        public Tabella Tabella { get; }
        public int TestataId { get; }
        public int IdRiga { get; }
    }
}
