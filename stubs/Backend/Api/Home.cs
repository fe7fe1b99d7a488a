// Backend stand-in, area Home: the functions that its pages call (filled by that area), and the chat page.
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

            // The chat service is not rebuilt: GET /chatbot, the page the app's ChatBot shows, says that it is its stand-in.
            app.MapGet("/chatbot", () => Results.Content("<html><body><p>Chat: stand-in of the salon's chat service, not rebuilt here.</p></body></html>", "text/html; charset=utf-8"));
        }
    }
}
