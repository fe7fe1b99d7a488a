using System;

namespace TeldeVex.Models
{
    /// <summary>A free slot of a postazione, as the backend lists it (ListaDisponibilitaGiorno).</summary>
    public class DisponibilitaGiorno
    {
        public int ID { get; set; }

        public int ID_Postazione { get; set; }

        public DateTimeOffset DataOra { get; set; }

        public string Descrizione => DataOra.ToString("HH:mm");
    }
}
