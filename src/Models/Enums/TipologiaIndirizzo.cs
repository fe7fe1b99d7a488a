namespace TeldeVex.Models.Enums
{
    /// <summary>Where an appointment takes place.</summary>
    public enum TipologiaIndirizzo
    {
        Barbiere
    }
}
