// Builds the backend stand-in: checks the function key, maps the endpoints of every part of the app on one in-memory state.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Backend
{
    public static class Server
    {
        // Same default as the app setting App.ChiaveFunzioni.
        public const string ChiaveSviluppo = "chiave-funzioni-sviluppo";

        // JSON replies keep accented letters as they are.
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Builds the server on url (e.g. http://127.0.0.1:5080, or port 0 for a free one), seeded from seedPath
        /// (default seed.json beside the assembly); it is not started.
        /// </summary>
        public static WebApplication Crea(string url, string seedPath = null, string chiave = ChiaveSviluppo)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.AddFilter("Microsoft", LogLevel.Warning);
            var app = builder.Build();
            var stato = Stato.Carica(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

            app.Use(async (context, next) =>
            {
                // The chat page is opened by the app's WebView, which sends no key.
                if (context.Request.Path != "/chatbot" && context.Request.Headers["x-functions-key"] != chiave)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await next();
            });

            Api.MapLogin(app, stato);
            Api.MapHome(app, stato);
            Api.MapPrenotazioni(app, stato);
            Api.MapGestione(app, stato);
            Api.MapListini(app, stato);
            Api.MapDocumenti(app, stato);
            Api.MapPremi(app, stato);
            return app;
        }

        /// <summary>
        /// Maps POST /api/nome: the JSON body (string values) goes to calcola under the state's lock, its text is the reply.
        /// </summary>
        public static void Funzione(this WebApplication app, Stato stato, string nome, Func<Dictionary<string, string>, string> calcola)
        {
            app.MapPost("/api/" + nome, async (HttpRequest request) =>
            {
                var richiesta = await JsonSerializer.DeserializeAsync<Dictionary<string, string>>(request.Body) ?? new Dictionary<string, string>();
                string risposta;
                lock (stato.Blocco)
                {
                    risposta = calcola(richiesta);
                }
                return Results.Text(risposta, "text/plain; charset=utf-8");
            });
        }

        /// <summary>The request's value for chiave, trimmed; "" when missing.</summary>
        public static string Valore(this Dictionary<string, string> richiesta, string chiave)
        {
            return richiesta.TryGetValue(chiave, out var valore) && valore != null ? valore.Trim() : "";
        }

        /// <summary>The request's value for chiave as a number; 0 when missing or not a number.</summary>
        public static int Numero(this Dictionary<string, string> richiesta, string chiave)
        {
            int.TryParse(richiesta.Valore(chiave), out int numero);
            return numero;
        }
    }
}
