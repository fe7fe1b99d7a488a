namespace TeldeVex.Models
{
    /// <summary>A cell of the agenda grid taken by a booking.</summary>
    public class Cella
    {
        public int nRiga { get; set; }

        public int nColonna { get; set; }
    }
}
