/*
 * Sends an error to App Center Analytics as an event named after the page and the method.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace TeldeVex.Helpers
{
    /// <summary>
    /// The error kinds a report can carry; this enum has one member.
    /// </summary>
    public enum TipiErrore
    {
        Interno
    }

    /// <summary>Sends an error, with where it happened, to App Center.</summary>
    public static class Logger
    {
        public static void NotificaErrore(string metodo, string messaggio, string pagina, Exception errore, TipiErrore tipo)
        {
            // The event name ends in " | KO", like the failure events of the backend helpers, and
            // carries the message, the exception's message (null when there is no exception) and
            // the kind.
            Analytics.TrackEvent(pagina + " | " + metodo + " | KO", new Dictionary<string, string>
            {
                { "Messaggio", messaggio },
                { "Errore", errore?.Message },
                { "Tipo", tipo.ToString() }
            });
        }
    }
}
