using System.Threading.Tasks;

namespace TeldeVex.Helpers
{
    /// <summary>Reads what the app needs and does not have yet.</summary>
    public static class LeggiInformazioniMancanti
    {
        /// <summary>The function key that the backend asks for in the x-functions-key header of a call to this URL.</summary>
        public static Task<string> RecuperaKey(string url)
        {
            return Task.FromResult(App.ChiaveFunzioni);
        }
    }
}
