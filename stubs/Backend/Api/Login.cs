// Backend stand-in, login and registration: the salon-backend and passwordservice functions that FirstPageViewModel calls.
// Messages that the real service sends by SMS or e-mail are written to the log.
using System.Text.Json;

namespace Backend
{
    public static partial class Api
    {
        public static void MapLogin(WebApplication app, Stato stato)
        {
            // {prefissoncellulare, password, ncellulare | email, nomeapp, [id_barbiere]} ->
            // "OK|IDCliente|IDClientePressoBarbiere|associato(1/0)|IDBarbiereScelto|NomeBarbiere|GUIDCliente|GUIDBarbiere|0|IDPayPal",
            // otherwise "T2 - ..." (not registered) or "T1 - ..." (wrong password).
            app.Funzione(stato, "LoginCliente", richiesta =>
            {
                var cliente = CercaCliente(stato, richiesta);
                if (cliente == null)
                {
                    return "T2 - Cliente non registrato";
                }
                if (cliente.Password != richiesta.Valore("password"))
                {
                    return "T1 - Password non corretta";
                }
                var barbiere = stato.TrovaBarbiere(cliente.BarbiereScelto);
                bool associato = barbiere != null && cliente.Iscrizioni.ContainsKey(barbiere.ID);
                return string.Join("|", "OK", cliente.ID, associato ? cliente.Iscrizioni[barbiere.ID] : 0, associato ? 1 : 0,
                    cliente.BarbiereScelto, barbiere?.Nome, cliente.Guid, barbiere?.Guid, 0, barbiere?.PayPalID);
            });

            // {prefissoncellulare, ncellulare, descrizione, nomeapp, [email], [id_barbiere, visualizzancellulare], [facebookID],
            // [facebookPhotoURL], [appleUserID]} -> "OK" or "Errore: ...", as a JSON string; the new customer's PIN goes by SMS.
            app.Funzione(stato, "CreaClienteNeutro", richiesta =>
            {
                string prefisso = richiesta.Valore("prefissoncellulare"), ncellulare = richiesta.Valore("ncellulare"), email = richiesta.Valore("email");
                string esito;
                if (ncellulare == "" && email == "")
                {
                    esito = "Errore: indicare il numero di cellulare o l'e-mail";
                }
                else if (ncellulare != "" && CercaCliente(stato, new Dictionary<string, string> { ["prefissoncellulare"] = prefisso, ["ncellulare"] = ncellulare }) != null)
                {
                    esito = "Errore: il numero di cellulare è già registrato";
                }
                else if (email != "" && stato.Clienti.Any(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase)))
                {
                    esito = "Errore: l'e-mail è già registrata";
                }
                else
                {
                    var descrizione = richiesta.Valore("descrizione");
                    int spazio = descrizione.IndexOf(' ');
                    var cliente = new Cliente
                    {
                        ID = stato.Clienti.Select(c => c.ID).DefaultIfEmpty().Max() + 1,
                        Guid = Guid.NewGuid().ToString(),
                        Prefisso = prefisso,
                        NCellulare = ncellulare,
                        Password = Random.Shared.Next(0, 1000000).ToString("D6"),
                        Nome = spazio < 0 ? descrizione : descrizione.Substring(0, spazio),
                        Cognome = spazio < 0 ? "" : descrizione.Substring(spazio + 1),
                        Email = email,
                        FacebookID = richiesta.Valore("facebookID"),
                        FacebookPhotoURL = richiesta.Valore("facebookPhotoURL"),
                        AppleUserID = richiesta.Valore("appleUserID"),
                    };
                    stato.Clienti.Add(cliente);
                    Iscrivi(stato, cliente, richiesta.Numero("id_barbiere"));
                    Invia(app, cliente, "", "La password di " + richiesta.Valore("nomeapp") + " è " + cliente.Password);
                    esito = "OK";
                }
                return JsonSerializer.Serialize(esito, Server.Json);
            });

            // {email} -> the password of the customer with that e-mail, "" when there is none.
            app.Funzione(stato, "VerificaEmail", richiesta =>
            {
                var email = richiesta.Valore("email");
                return stato.Clienti.FirstOrDefault(c => email != "" && string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase))?.Password ?? "";
            });

            // {id} -> the e-mail of the customer with that Apple user ID, "" when there is none.
            app.Funzione(stato, "RicavaEmailDaAppleUserID", richiesta =>
            {
                var id = richiesta.Valore("id");
                return stato.Clienti.FirstOrDefault(c => id != "" && c.AppleUserID == id)?.Email ?? "";
            });

            // {id_clienteneutro, id_barbiere} -> "OK|IDClientePressoBarbiere" (the barber becomes the chosen one), "0" when
            // the customer or the barber does not exist.
            app.Funzione(stato, "AssociaBarbiereCliente", richiesta =>
            {
                var cliente = stato.TrovaCliente(richiesta.Numero("id_clienteneutro"));
                if (cliente == null || !Iscrivi(stato, cliente, richiesta.Numero("id_barbiere")))
                {
                    return "0";
                }
                return "OK|" + cliente.Iscrizioni[cliente.BarbiereScelto];
            });

            // {prefissoncellulare, ncellulare, nomeapp, [id_barbiere]} -> "OK" (the link to reset the password goes by SMS)
            // or "KO" when the number is not registered.
            app.Funzione(stato, "invioUrlRecuperoPassword", richiesta =>
            {
                var cliente = CercaCliente(stato, richiesta);
                if (cliente == null)
                {
                    return "KO";
                }
                Invia(app, cliente, "", "Per scegliere una nuova password di " + richiesta.Valore("nomeapp") + ": /recupero/" + cliente.Guid);
                return "OK";
            });

            // {prefissoncellulare, ncellulare, nomeapp, [emailrisposta]} -> "OK" (the password goes to emailrisposta if given,
            // else by SMS) or "KO" when the number is not registered.
            app.Funzione(stato, "InviaPasswordCliente", richiesta =>
            {
                var cliente = CercaCliente(stato, richiesta);
                if (cliente == null)
                {
                    return "KO";
                }
                Invia(app, cliente, richiesta.Valore("emailrisposta"), "La password di " + richiesta.Valore("nomeapp") + " è " + cliente.Password);
                return "OK";
            });

            // {prefissoncellulare, ncellulare} -> "true" when that number belongs to a customer whose registration is
            // completed (number confirmed), else "false".
            app.Funzione(stato, "LeggiNCellulareConfermato", richiesta =>
            {
                return (CercaCliente(stato, richiesta)?.StatoRegistrazione == "S").ToString().ToLowerInvariant();
            });

            // {id_barbiere} -> the barber's GUID, "" when unknown.
            app.Funzione(stato, "LeggiGUIDBarbiere", richiesta =>
            {
                return stato.TrovaBarbiere(richiesta.Numero("id_barbiere"))?.Guid ?? "";
            });

            // {id_barbiere} -> the barber's name, "" when unknown.
            app.Funzione(stato, "LeggiNomeBarbiere", richiesta =>
            {
                return stato.TrovaBarbiere(richiesta.Numero("id_barbiere"))?.Nome ?? "";
            });
        }

        /// <summary>
        /// The customer with the request's email, or else with its ncellulare (and prefissoncellulare when given); null if none.
        /// </summary>
        private static Cliente CercaCliente(Stato stato, Dictionary<string, string> richiesta)
        {
            string email = richiesta.Valore("email"), prefisso = richiesta.Valore("prefissoncellulare"), ncellulare = richiesta.Valore("ncellulare");
            if (email != "")
            {
                return stato.Clienti.FirstOrDefault(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase));
            }
            return stato.Clienti.FirstOrDefault(c => ncellulare != "" && c.NCellulare == ncellulare && (prefisso == "" || c.Prefisso == prefisso));
        }

        /// <summary>
        /// Makes the customer a customer of that barber (a new ID at the barber, or the one already given) and the chosen
        /// barber; false when there is no such barber.
        /// </summary>
        private static bool Iscrivi(Stato stato, Cliente cliente, int id_barbiere)
        {
            if (stato.TrovaBarbiere(id_barbiere) == null)
            {
                return false;
            }
            if (!cliente.Iscrizioni.ContainsKey(id_barbiere))
            {
                cliente.Iscrizioni[id_barbiere] = stato.Clienti.SelectMany(c => c.Iscrizioni.Values).DefaultIfEmpty(100).Max() + 1;
            }
            cliente.BarbiereScelto = id_barbiere;
            return true;
        }

        /// <summary>Sends a message to the customer (to email if given, else by SMS): here it is written to the log.</summary>
        private static void Invia(WebApplication app, Cliente cliente, string email, string testo)
        {
            var destinatario = email != "" ? email : cliente.NCellulare != "" ? cliente.Prefisso + cliente.NCellulare : cliente.Email;
            app.Logger.LogInformation("Messaggio a {Destinatario}: {Testo}", destinatario, testo);
        }
    }
}
