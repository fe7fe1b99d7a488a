using System;
using System.Threading.Tasks;
using TeldeVex.Models;

namespace TeldeVex.Controllers
{
    /// <summary>
    /// Hands the change of a table's row to those subscribed to that table (the view model that stores it).
    /// </summary>
    public static class AbbonamentiController
    {
        public static event Func<Abbonamenti, Task> Aggiornamento;

        public static async Task Aggiorna(Abbonamenti abbonamento)
        {
            foreach (Func<Abbonamenti, Task> abbonato in Aggiornamento?.GetInvocationList() ?? new Delegate[0])
            {
                await abbonato(abbonamento);
            }
        }
    }
}
