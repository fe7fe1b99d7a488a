using TeldeVex.Models.Enums;

namespace TeldeVex.Models
{
    /// <summary>Where the appointment being booked takes place.</summary>
    public class Indirizzo
    {
        public TipologiaIndirizzo Tipo { get; set; }
    }
}
