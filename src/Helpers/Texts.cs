/*
 * Fixed Italian strings shared by dialogs: a title, a cancel caption and a generic error message.
 */
namespace TeldeVex.Helpers
{
    public static class Texts
    {
        public const string Errore = "Errore";
        public const string Annulla = "Annulla";
    }

    public static class Messaggi
    {
        public const string ErroreGenerico = "Ci sono stati dei problemi, riprova per favore";
    }
}
