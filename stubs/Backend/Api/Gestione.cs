// Backend stand-in: the functions that GestionePrenotazioni calls (the customer's bookings, cancelling one),
// on the same bookings that the booking flow writes.
using System.Text.Json;

namespace Backend
{
    public static partial class Api
    {
        public static void MapGestione(WebApplication app, Stato stato)
        {
            // {id_barbiere, id_clienteneutro} -> the customer's bookings (not the slots only held) at that barber from today on, in time order:
            // [{"ID":1,"ID_Postazione":1,"Postazione":"Poltrona 1","Prestazione":"Taglio","DataOra":"2026-12-14T10:00:00+00:00",
            // "NMinuti":30,"Note":"","Locked":false}, ...]; a booking of today is Locked: it can no longer be cancelled.
            app.Funzione(stato, "ListaPrenotazioniCliente", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id_barbiere"));
                if (barbiere == null)
                {
                    return Problemi;
                }
                var prenotazioni = stato.Prenotazioni
                    .Where(p => p.Scadenza == null && p.ID_Barbiere == barbiere.ID && p.ID_Cliente == richiesta.Numero("id_clienteneutro") && p.DataOra >= DateTime.Today)
                    .OrderBy(p => p.DataOra)
                    .Select(p => new
                    {
                        p.ID,
                        p.ID_Postazione,
                        Postazione = barbiere.Postazioni.FirstOrDefault(x => x.ID == p.ID_Postazione)?.Descrizione,
                        Prestazione = barbiere.Prestazioni.FirstOrDefault(x => x.ID == p.ID_Prestazione)?.Descrizione,
                        DataOra = DataOraApp(p.DataOra),
                        p.NMinuti,
                        p.Note,
                        Locked = Bloccata(p),
                    });
                return JsonSerializer.Serialize(prenotazioni, Server.Json);
            });

            // {id_barbiere, id_clienteneutro, id_prenotazione} -> "OK" when the customer's booking is removed (its slot is free
            // again), otherwise "Errore: ...".
            app.Funzione(stato, "CancellaPrenotazione", richiesta =>
            {
                var prenotazione = stato.Prenotazioni.FirstOrDefault(p => p.Scadenza == null && p.ID == richiesta.Numero("id_prenotazione")
                    && p.ID_Barbiere == richiesta.Numero("id_barbiere") && p.ID_Cliente == richiesta.Numero("id_clienteneutro"));
                if (prenotazione == null)
                {
                    return "Errore: prenotazione non trovata";
                }
                if (Bloccata(prenotazione))
                {
                    return "Errore: la prenotazione non si può più cancellare";
                }
                stato.Prenotazioni.Remove(prenotazione);
                return "OK";
            });
        }

        /// <summary>A booking can be cancelled until the day before it.</summary>
        private static bool Bloccata(Prenotazione prenotazione)
        {
            return prenotazione.DataOra.Date <= DateTime.Today;
        }
    }
}
