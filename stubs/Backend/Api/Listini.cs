// Backend stand-in: the price lists of services and articles, the cart and the goods recipient.
using System.Text.Json;

namespace Backend
{
    public static partial class Api
    {
        public static void MapListini(WebApplication app, Stato stato)
        {
            // The barber's services with their long description and photos, as a JSON list.
            app.Funzione(stato, "ListinoPrestazioni", richiesta =>
            {
                int id_barbiere = richiesta.Numero("id_barbiere");
                var prestazioni = stato.TrovaBarbiere(id_barbiere)?.Prestazioni ?? new List<Prestazione>();
                return JsonSerializer.Serialize(prestazioni.Select(p =>
                {
                    var scheda = stato.Listini.SchedePrestazioni.FirstOrDefault(s => s.ID_Barbiere == id_barbiere && s.ID_Prestazione == p.ID) ?? new SchedaPrestazione();
                    return new
                    {
                        p.ID,
                        p.Descrizione,
                        scheda.DescrizioneLunga,
                        scheda.Immagine,
                        p.Prezzo,
                        NMinuti = p.Minuti,
                        Foto = scheda.Foto.Select(url => new { Url = url })
                    };
                }));
            });

            // The barber's articles, each with its offer price when it has one, as a JSON list.
            app.Funzione(stato, "ListinoArticoli", richiesta =>
            {
                int id_barbiere = richiesta.Numero("id_barbiere");
                var articoli = stato.TrovaBarbiere(id_barbiere)?.Articoli ?? new List<Articolo>();
                return JsonSerializer.Serialize(articoli.Select(a =>
                {
                    var offerta = TrovaOfferta(stato, id_barbiere, a.ID);
                    return new
                    {
                        a.ID,
                        a.Descrizione,
                        PrezzoVendita = a.Prezzo,
                        InOfferta = offerta != null,
                        PrezzoVenditaInOfferta = offerta?.Prezzo ?? 0
                    };
                }));
            });

            // The cart's rows; adding an article already there raises its quantity; taking it away removes the row.
            app.Funzione(stato, "Carrello", richiesta => RigheCarrello(stato, richiesta));
            app.Funzione(stato, "AggiungiAlCarrello", richiesta =>
            {
                var barbiere = stato.TrovaBarbiere(richiesta.Numero("id_barbiere"));
                int id_articolo = richiesta.Numero("id_articolo");
                if (barbiere == null || stato.TrovaCliente(richiesta.Numero("id_clienteneutro")) == null || barbiere.Articoli.All(a => a.ID != id_articolo))
                {
                    return RigheCarrello(stato, richiesta);
                }
                var riga = TrovaRiga(stato, richiesta, id_articolo);
                if (riga == null)
                {
                    stato.Listini.Carrelli.Add(new RigaCarrello { ID_Cliente = richiesta.Numero("id_clienteneutro"), ID_Barbiere = barbiere.ID, ID_Articolo = id_articolo, Quantita = 1 });
                }
                else
                {
                    riga.Quantita++;
                }
                return RigheCarrello(stato, richiesta);
            });
            app.Funzione(stato, "TogliDalCarrello", richiesta =>
            {
                stato.Listini.Carrelli.Remove(TrovaRiga(stato, richiesta, richiesta.Numero("id_articolo")));
                return RigheCarrello(stato, richiesta);
            });

            // The customer's goods recipient and the ways to pay, as a JSON object.
            app.Funzione(stato, "LeggiDestinatario", richiesta =>
            {
                var destinatario = stato.Listini.Destinatari.FirstOrDefault(d => d.ID_Cliente == richiesta.Numero("id_clienteneutro")) ?? new Destinatario();
                return JsonSerializer.Serialize(new
                {
                    Destinatario = destinatario.Nome,
                    DestinatarioIndirizzo = destinatario.Indirizzo,
                    DestinatarioComune = destinatario.Comune,
                    DestinatarioCAP = destinatario.CAP,
                    DestinatarioProvincia = destinatario.Provincia,
                    PagamentoMerce = destinatario.Pagamento,
                    Pagamenti = stato.Listini.Pagamenti
                });
            });

            // Stores the recipient: "OK", or what is wrong with it.
            app.Funzione(stato, "SalvaDestinatario", richiesta =>
            {
                int id_cliente = richiesta.Numero("id_clienteneutro");
                string cap = richiesta.Valore("cap");
                if (stato.TrovaCliente(id_cliente) == null)
                {
                    return "Cliente sconosciuto";
                }
                if (cap != "" && (cap.Length != 5 || !cap.All(char.IsDigit)))
                {
                    return "Il CAP deve avere 5 cifre";
                }
                stato.Listini.Destinatari.RemoveAll(d => d.ID_Cliente == id_cliente);
                stato.Listini.Destinatari.Add(new Destinatario
                {
                    ID_Cliente = id_cliente,
                    Nome = richiesta.Valore("destinatario"),
                    Indirizzo = richiesta.Valore("indirizzo"),
                    Comune = richiesta.Valore("comune"),
                    CAP = cap,
                    Provincia = richiesta.Valore("provincia").ToUpperInvariant(),
                    Pagamento = richiesta.Valore("pagamento")
                });
                return "OK";
            });
        }

        static Offerta TrovaOfferta(Stato stato, int id_barbiere, int id_articolo)
        {
            return stato.Listini.Offerte.FirstOrDefault(o => o.ID_Barbiere == id_barbiere && o.ID_Articolo == id_articolo);
        }

        static RigaCarrello TrovaRiga(Stato stato, Dictionary<string, string> richiesta, int id_articolo)
        {
            return stato.Listini.Carrelli.FirstOrDefault(r => r.ID_Cliente == richiesta.Numero("id_clienteneutro")
                && r.ID_Barbiere == richiesta.Numero("id_barbiere") && r.ID_Articolo == id_articolo);
        }

        /// <summary>The customer's cart at that barber: each row priced at the offer price when there is one.</summary>
        static string RigheCarrello(Stato stato, Dictionary<string, string> richiesta)
        {
            int id_barbiere = richiesta.Numero("id_barbiere");
            var articoli = stato.TrovaBarbiere(id_barbiere)?.Articoli ?? new List<Articolo>();
            return JsonSerializer.Serialize(stato.Listini.Carrelli
                .Where(r => r.ID_Cliente == richiesta.Numero("id_clienteneutro") && r.ID_Barbiere == id_barbiere)
                .Join(articoli, r => r.ID_Articolo, a => a.ID, (r, a) =>
                {
                    decimal prezzo = TrovaOfferta(stato, id_barbiere, a.ID)?.Prezzo ?? a.Prezzo;
                    return new { ID_Articolo = a.ID, a.Descrizione, Prezzo = prezzo, r.Quantita, Importo = prezzo * r.Quantita };
                }));
        }
    }
}
