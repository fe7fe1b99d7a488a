// Backend stand-in, booking: the functions that PrenotaQuando2 calls (free slots, bookings of a postazione, opening hours
// of a day, the barber's slot length and booking timer), the services and postazioni lists, the booking itself and the
// hold of a slot while the customer books it.
using System.Text.Json;

namespace Backend
{
    public static partial class Api
    {
        // The reply that the app reads as "no data".
        private const string Problemi = "Ci sono stati dei problemi";

        public static void MapPrenotazioni(WebApplication app, Stato stato)
        {
            // {id, iniziogiorno, iniziomese, inizioanno, finegiorno, finemese, fineanno} -> the barber's free slots between the two
            // days, [{"ID":1,"ID_Postazione":1,"DataOra":"2026-12-14T09:00:00+00:00"}, ...]: one for each postazione and slot of
            // the opening hours with at least one half not covered by a booking (DataOra is the local time, written with +00:00).
            app.Funzione(stato, "ListaDisponibilitaGiorno", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id"));
                if (barbiere == null || !Giorno(richiesta, "inizio", out var inizio) || !Giorno(richiesta, "fine", out var fine))
                {
                    return Problemi;
                }
                var fascia = TimeSpan.FromMinutes(barbiere.MinutiFascia);
                var libere = new List<object>();
                for (var giorno = inizio; giorno <= fine; giorno = giorno.AddDays(1))
                {
                    foreach (var apertura in barbiere.Aperture(giorno))
                    {
                        for (var ora = apertura.Inizio; ora + fascia <= apertura.Fine; ora += fascia)
                        {
                            var dataOra = giorno + ora;
                            foreach (var postazione in barbiere.Postazioni)
                            {
                                if (!stato.Occupata(barbiere.ID, postazione.ID, dataOra)
                                    || !stato.Occupata(barbiere.ID, postazione.ID, dataOra.AddMinutes(barbiere.MinutiFascia / 2)))
                                {
                                    libere.Add(new { ID = stato.IdFascia(barbiere.ID, postazione.ID, dataOra), ID_Postazione = postazione.ID, DataOra = DataOraApp(dataOra) });
                                }
                            }
                        }
                    }
                }
                return JsonSerializer.Serialize(libere, Server.Json);
            });

            // {id_barbiere, id_postazione, iniziogiorno, iniziomese, inizioanno, finegiorno, finemese, fineanno} -> the bookings of
            // that postazione between the two days, in time order: [{"ID":1,"ID_Postazione":1,"Postazione":"Poltrona 1",
            // "ID_Prestazione":1,"Prestazione":"Taglio","DataOra":"2026-12-14T10:00:00+00:00","NMinuti":30,"Note":"","Locked":false}, ...]; a hold is listed with Locked true.
            app.Funzione(stato, "ListaPrenotazioni", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id_barbiere"));
                if (barbiere == null || !Giorno(richiesta, "inizio", out var inizio) || !Giorno(richiesta, "fine", out var fine))
                {
                    return Problemi;
                }
                int id_postazione = richiesta.Numero("id_postazione");
                var prenotazioni = stato.Attive()
                    .Where(p => p.ID_Barbiere == barbiere.ID && p.ID_Postazione == id_postazione && p.DataOra >= inizio && p.DataOra < fine.AddDays(1))
                    .OrderBy(p => p.DataOra)
                    .Select(p => new
                    {
                        p.ID,
                        p.ID_Postazione,
                        Postazione = barbiere.Postazioni.FirstOrDefault(x => x.ID == p.ID_Postazione)?.Descrizione,
                        p.ID_Prestazione,
                        Prestazione = barbiere.Prestazioni.FirstOrDefault(x => x.ID == p.ID_Prestazione)?.Descrizione,
                        DataOra = DataOraApp(p.DataOra),
                        p.NMinuti,
                        p.Note,
                        Locked = p.Scadenza != null,
                    });
                return JsonSerializer.Serialize(prenotazioni, Server.Json);
            });

            // {id, giorno, mese, anno} -> "h|m|h|m": the first opening time and the last closing time of that day
            // (e.g. "9|0|19|0"); "" when the barber is closed that day or unknown.
            app.Funzione(stato, "LeggiPrimaEUltimaDisponibilitaGiorno", richiesta =>
            {
                var aperture = Giorno(richiesta, "", out var giorno) ? stato.TrovaBarbiere(richiesta.Numero("id"))?.Aperture(giorno) : null;
                if (aperture == null || aperture.Count == 0)
                {
                    return "";
                }
                var prima = aperture.Min(a => a.Inizio);
                var ultima = aperture.Max(a => a.Fine);
                return string.Join("|", prima.Hours, prima.Minutes, ultima.Hours, ultima.Minutes);
            });

            // {id} -> the barber's slot length in minutes (e.g. "30"), "" when unknown.
            app.Funzione(stato, "LeggiNMinutiFasciaOraria", richiesta =>
            {
                return stato.TrovaBarbiere(richiesta.Numero("id"))?.MinutiFascia.ToString() ?? "";
            });

            // {id} -> the seconds the barber gives to complete a booking ("0": no timer), "" when unknown.
            app.Funzione(stato, "LeggiBarbiereTimerPrenotazione", richiesta =>
            {
                return stato.TrovaBarbiere(richiesta.Numero("id"))?.SecondiTimerPrenotazione.ToString() ?? "";
            });

            // {id} -> the barber's services, [{"ID":1,"Descrizione":"Taglio","NMinuti":30,"Prezzo":18.0,"Attivo":true}, ...].
            app.Funzione(stato, "ListaPrestazioni", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id"));
                return barbiere == null ? Problemi : JsonSerializer.Serialize(barbiere.Prestazioni
                    .Select(p => new { p.ID, p.Descrizione, NMinuti = p.Minuti, p.Prezzo, Attivo = true }), Server.Json);
            });

            // {id, prestazione (a service as ListaPrestazioni gives it)} -> the barber's service with that ID, its description,
            // price and minutes changed, as ListaPrestazioni gives it; Problemi when there is no such service.
            app.Funzione(stato, "AggiornaPrestazione", richiesta =>
            {
                var nuova = JsonSerializer.Deserialize<JsonElement>(richiesta.Valore("prestazione") is var testo && testo != "" ? testo : "{}");
                var prestazione = nuova.TryGetProperty("ID", out var id)
                    ? stato.TrovaBarbiere(richiesta.Numero("id"))?.Prestazioni.FirstOrDefault(p => p.ID == id.GetInt32()) : null;
                if (prestazione == null)
                {
                    return Problemi;
                }
                prestazione.Descrizione = nuova.GetProperty("Descrizione").GetString();
                prestazione.Prezzo = nuova.GetProperty("Prezzo").GetDecimal();
                prestazione.Minuti = nuova.GetProperty("NMinuti").GetInt32();
                return JsonSerializer.Serialize(new { prestazione.ID, prestazione.Descrizione, NMinuti = prestazione.Minuti, prestazione.Prezzo, Attivo = true }, Server.Json);
            });

            // {id} -> the barber's postazioni, [{"ID":1,"Descrizione":"Poltrona 1"}, ...].
            app.Funzione(stato, "ListaPostazioni", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id"));
                return barbiere == null ? Problemi : JsonSerializer.Serialize(barbiere.Postazioni, Server.Json);
            });

            // {id_barbiere, id_postazione, dataora (yyyy-MM-ddTHH:mm), nminuti, id_utente, minuti, azione} -> "OK" or Problemi.
            // "LOCK" holds the time for the customer for that many minutes, when nothing else covers it; "UNLOCK" releases
            // the customer's hold.
            app.Funzione(stato, "LockAppuntamento", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id_barbiere"));
                if (barbiere == null || !DateTime.TryParse(richiesta.Valore("dataora"), System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out var dataOra))
                {
                    return Problemi;
                }
                int id_postazione = richiesta.Numero("id_postazione");
                int id_cliente = richiesta.Numero("id_utente");
                if (richiesta.Valore("azione") == "UNLOCK")
                {
                    return stato.Prenotazioni.RemoveAll(p => p.Scadenza != null && p.ID_Barbiere == barbiere.ID && p.ID_Postazione == id_postazione
                        && p.DataOra == dataOra && p.ID_Cliente == id_cliente) > 0 ? "OK" : Problemi;
                }
                int minuti = richiesta.Numero("nminuti") > 0 ? richiesta.Numero("nminuti") : barbiere.MinutiFascia;
                if (stato.Sovrapposta(barbiere.ID, id_postazione, dataOra, minuti, id_cliente))
                {
                    return Problemi;
                }
                stato.Prenotazioni.Add(new Prenotazione
                {
                    ID = stato.Prenotazioni.Select(p => p.ID).DefaultIfEmpty().Max() + 1,
                    ID_Barbiere = barbiere.ID,
                    ID_Postazione = id_postazione,
                    ID_Cliente = id_cliente,
                    DataOra = dataOra,
                    NMinuti = minuti,
                    Note = "",
                    Scadenza = DateTime.Now.AddMinutes(richiesta.Numero("minuti"))
                });
                return "OK";
            });

            // {id_barbiere, id_disponibilita, data (yyyy-MM-dd), ora (HH:mm), nminuti, prestazioni (IDs, comma separated),
            // descrizione, id_cliente, nome_cliente, frequenza (days, 0 for a single booking)} -> the new booking's ID, or Problemi
            // when the time is past or taken by another customer. The postazione is the one of the free slot id_disponibilita;
            // the customer's own hold of that time becomes the booking.
            app.Funzione(stato, "InserisciPrenotazione", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id_barbiere"));
                var fascia = stato.TrovaFascia(richiesta.Numero("id_disponibilita"));
                if (barbiere == null || fascia == null || fascia.ID_Barbiere != barbiere.ID
                    || !DateTime.TryParse(richiesta.Valore("data") + "T" + richiesta.Valore("ora"), System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out var dataOra))
                {
                    return Problemi;
                }
                int minuti = richiesta.Numero("nminuti") > 0 ? richiesta.Numero("nminuti") : barbiere.MinutiFascia;
                int id_cliente = richiesta.Numero("id_cliente");
                if (dataOra < DateTime.Now || stato.Sovrapposta(barbiere.ID, fascia.ID_Postazione, dataOra, minuti, id_cliente))
                {
                    return Problemi;
                }
                stato.Prenotazioni.RemoveAll(p => p.Scadenza != null && p.ID_Barbiere == barbiere.ID && p.ID_Cliente == id_cliente);
                var prenotazione = new Prenotazione
                {
                    ID = stato.Prenotazioni.Select(p => p.ID).DefaultIfEmpty().Max() + 1,
                    ID_Barbiere = barbiere.ID,
                    ID_Postazione = fascia.ID_Postazione,
                    ID_Cliente = id_cliente,
                    ID_Prestazione = richiesta.Valore("prestazioni").Split(',').Select(id => int.TryParse(id, out int n) ? n : 0).FirstOrDefault(),
                    DataOra = dataOra,
                    NMinuti = minuti,
                    Note = richiesta.Valore("descrizione"),
                    Frequenza = richiesta.Numero("frequenza")
                };
                stato.Prenotazioni.Add(prenotazione);
                return prenotazione.ID.ToString();
            });
        }

        /// <summary>The day given by the request's keys prefisso+"giorno", prefisso+"mese", prefisso+"anno".</summary>
        private static bool Giorno(Dictionary<string, string> richiesta, string prefisso, out DateTime giorno)
        {
            return DateTime.TryParse(string.Format("{0:D4}-{1:D2}-{2:D2}", richiesta.Numero(prefisso + "anno"), richiesta.Numero(prefisso + "mese"),
                richiesta.Numero(prefisso + "giorno")), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out giorno);
        }

        /// <summary>A local time as the app reads it: the same clock time with offset zero.</summary>
        private static DateTimeOffset DataOraApp(DateTime dataOra)
        {
            return new DateTimeOffset(DateTime.SpecifyKind(dataOra, DateTimeKind.Unspecified), TimeSpan.Zero);
        }
    }
}
