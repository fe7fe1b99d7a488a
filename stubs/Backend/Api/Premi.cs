// Backend stand-in for the customer's points and next prize (SituazionePremi), the barber's prizes (ElencoPremi)
// and the prizes the customer has won (MieiPremi).
using System.Text.Json;

namespace Backend
{
    public static partial class Api
    {
        public static void MapPremi(WebApplication app, Stato stato)
        {
            // {id_clienteneutro, id_barbiere} -> {"NPunti":120,"NPuntiProssimo":150,"DescrizioneProssimo":"Taglio omaggio"}: the
            // customer's points and the cheapest prize they don't reach yet (0 and "" when they reach them all);
            // Problemi for an unknown customer.
            app.Funzione(stato, "SituazionePuntiCliente", richiesta =>
            {
                var cliente = stato.TrovaCliente(richiesta.Numero("id_clienteneutro"));
                if (cliente == null)
                {
                    return Problemi;
                }
                int id_barbiere = richiesta.Numero("id_barbiere");
                int punti = stato.SaldoPunti(cliente.ID, id_barbiere);
                var prossimo = stato.Premi.Catalogo.Where(p => p.ID_Barbiere == id_barbiere && p.NPunti > punti).OrderBy(p => p.NPunti).FirstOrDefault();
                return JsonSerializer.Serialize(new { NPunti = punti, NPuntiProssimo = prossimo?.NPunti ?? 0, DescrizioneProssimo = prossimo?.Descrizione ?? "" }, Server.Json);
            });

            // {id_barbiere} -> the barber's prizes, cheapest first: [{"Colore":"#C19556","Descrizione":"Taglio omaggio","NPunti":150}, ...].
            app.Funzione(stato, "ListaPremi", richiesta =>
            {
                var premi = stato.Premi.Catalogo.Where(p => p.ID_Barbiere == richiesta.Numero("id_barbiere")).OrderBy(p => p.NPunti)
                    .Select(p => new { p.Colore, p.Descrizione, p.NPunti });
                return JsonSerializer.Serialize(premi, Server.Json);
            });

            // {id_clienteneutro, id_barbiere} -> the prizes the customer has won at that barber, newest first:
            // [{"Data":"2026-10-03T00:00:00","DescrizionePremio":"Cera opaca in regalo","NPunti":100,"Consegnato":true}, ...];
            // Problemi for an unknown customer.
            app.Funzione(stato, "ListaPremiCliente", richiesta =>
            {
                var cliente = stato.TrovaCliente(richiesta.Numero("id_clienteneutro"));
                if (cliente == null)
                {
                    return Problemi;
                }
                var vinti = stato.Premi.Vinti.Where(v => v.ID_Cliente == cliente.ID)
                    .Join(stato.Premi.Catalogo.Where(p => p.ID_Barbiere == richiesta.Numero("id_barbiere")), v => v.ID_Premio, p => p.ID,
                        (v, p) => new { v.Data, DescrizionePremio = p.Descrizione, p.NPunti, v.Consegnato })
                    .OrderByDescending(v => v.Data);
                return JsonSerializer.Serialize(vinti, Server.Json);
            });
        }
    }
}
