using System;

namespace TeldeVex.Models
{
    /// <summary>
    /// A booking as the backend lists it (ListaPrenotazioni), or a slot held while the customer books it:
    /// what, where (ID_Postazione), when (DataOra, the shop's wall-clock time) and for how long (NMinuti).
    /// </summary>
    public class PrenotazioneInChiaro
    {
        public int ID { get; set; }

        public int ID_Postazione { get; set; }

        public string Postazione { get; set; }

        public DateTimeOffset DataOra { get; set; }

        public int NMinuti { get; set; }

        public string Prestazione { get; set; }

        public string Note { get; set; }

        // The picture shown beside the booking in GestionePrenotazioni.
        public string Immagine { get; set; }

        // True while the slot is only held (LockAppuntamento), not booked; among the customer's bookings, one that can no
        // longer be cancelled.
        public bool Locked { get; set; }

        // Grid rows the booking takes in the agenda of PrenotaQuando2.
        public int NRigheGriglia { get; set; }
    }
}
