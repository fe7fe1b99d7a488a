namespace TeldeVex.Models
{
    /// <summary>The customer who is booking.</summary>
    public class Utente
    {
        public string Id_Utente { get; set; }
    }
}
