// Backend stand-in for the customer's orders and their rows (GestioneDocumenti, DettaglioDocumento) and the
// customer's files (MieiDocumenti).
using System.Text.Json;

namespace Backend
{
    public static partial class Api
    {
        public static void MapDocumenti(WebApplication app, Stato stato)
        {
            // {id_clienteneutro, id_barbiere} -> the customer's documents at that barber, newest first:
            // [{"ID":1,"Data":"2026-11-20T00:00:00","TotaleDocumento":37.4}, ...].
            app.Funzione(stato, "ListaDocumentiCliente", richiesta =>
            {
                var documenti = stato.Documenti.Ordini
                    .Where(d => d.ID_Cliente == richiesta.Numero("id_clienteneutro") && d.ID_Barbiere == richiesta.Numero("id_barbiere"))
                    .OrderByDescending(d => d.Data)
                    .Select(d => new { d.ID, d.Data, TotaleDocumento = d.Totale });
                return JsonSerializer.Serialize(documenti, Server.Json);
            });

            // {id_clienteneutro, id_documento} -> the rows of that document of the customer: [{"TestataId":1,"IdRiga":1,
            // "Articolo":{"Nome":"Cera opaca","CodiceColore":"#C19556"},"Quantita":2,"PrezzoUnitario":12.5,"Prezzo":12.5,
            // "Importo":25,"MaxTelefono":5}, ...]; Problemi for another customer's or an unknown document.
            app.Funzione(stato, "ListaRigheDocumento", richiesta =>
            {
                var documento = TrovaDocumento(stato, richiesta);
                if (documento == null)
                {
                    return Problemi;
                }
                var righe = documento.Righe.Select(r => new
                {
                    TestataId = documento.ID,
                    r.IdRiga,
                    Articolo = new { Nome = r.Articolo, r.CodiceColore },
                    r.Quantita,
                    r.PrezzoUnitario,
                    r.Prezzo,
                    r.Importo,
                    r.MaxTelefono
                });
                return JsonSerializer.Serialize(righe, Server.Json);
            });

            // {id_clienteneutro, id_documento, id_riga, quantita} -> "OK": the row takes the new quantity, or leaves the
            // document at 0; Problemi for an unknown row or a quantity past the row's MaxTelefono.
            app.Funzione(stato, "AggiornaRigaDocumento", richiesta =>
            {
                var documento = TrovaDocumento(stato, richiesta);
                var riga = documento?.Righe.FirstOrDefault(r => r.IdRiga == richiesta.Numero("id_riga"));
                int quantita = richiesta.Numero("quantita");
                if (riga == null || quantita < 0 || quantita > riga.MaxTelefono)
                {
                    return Problemi;
                }
                if (quantita == 0)
                {
                    documento.Righe.Remove(riga);
                }
                else
                {
                    riga.Quantita = quantita;
                }
                return "OK";
            });

            // {id_clienteneutro, id_barbiere} -> the customer's files at that barber: [{"Nome":"Fatture/2026/F-0001.pdf",
            // "Url":"..."}, ...].
            app.Funzione(stato, "ListaFileCliente", richiesta =>
            {
                var file = stato.Documenti.File
                    .Where(f => f.ID_Cliente == richiesta.Numero("id_clienteneutro") && f.ID_Barbiere == richiesta.Numero("id_barbiere"))
                    .Select(f => new { f.Nome, f.Url });
                return JsonSerializer.Serialize(file, Server.Json);
            });
        }

        private static Documento TrovaDocumento(Stato stato, Dictionary<string, string> richiesta)
        {
            return stato.Documenti.Ordini.FirstOrDefault(d => d.ID == richiesta.Numero("id_documento") && d.ID_Cliente == richiesta.Numero("id_clienteneutro"));
        }
    }
}
