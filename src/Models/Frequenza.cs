namespace TeldeVex.Models
{
    /// <summary>How often a periodic booking repeats, every NGiorni days; shown as a choice of a horizontal chooser.</summary>
    public class Frequenza : Ordinamento
    {
        public int NGiorni { get; set; }
    }
}
