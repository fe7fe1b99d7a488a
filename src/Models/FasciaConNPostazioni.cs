using System;
using System.Collections.Generic;

namespace TeldeVex.Models
{
    /// <summary>The time chosen for a booking: its start, whether it starts half a slot late, and the free slots it takes.</summary>
    public class FasciaConNPostazioni
    {
        public string Descrizione { get; set; }

        public bool InizioMezzaFascia { get; set; }

        public TimeSpan Inizio { get; set; }

        public List<int> ID_Disponibilita { get; set; }
    }
}
