// Backend stand-in: the functions that Bacheca and FeedBack call, and the page that ChatBot shows.
namespace Backend
{
    public static partial class Api
    {
        public static void MapHome(WebApplication app, Stato stato)
        {
            // {id_barbiere} -> the barber's board, as HTML; "" when the barber has none.
            app.Funzione(stato, "LeggiBacheca", richiesta =>
            {
                return stato.Bacheche.TryGetValue(richiesta.Numero("id_barbiere"), out var html) ? html : "";
            });

            // {id_cliente, tipo, testo} -> "OK" once the message is kept, "KO" when the text is empty.
            app.Funzione(stato, "InviaFeedBack", richiesta =>
            {
                if (richiesta.Valore("testo") == "")
                {
                    return "KO";
                }
                stato.FeedBack.Add(new Dictionary<string, string>(richiesta));
                return "OK";
            });

            // The salon's chat service is not served here: GET /chatbot, the page the app's ChatBot shows, says that it is its stand-in.
            app.MapGet("/chatbot", () => Results.Content("<html><body><p>Chat: stand-in of the salon's chat service.</p></body></html>", "text/html; charset=utf-8"));
        }
    }
}
