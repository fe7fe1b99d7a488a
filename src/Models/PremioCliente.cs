using System;

namespace TeldeVex.Models
{
    /// <summary>
    /// A prize the customer has won, and whether the barber has handed it over.
    /// </summary>
    public class PremioCliente
    {
        public DateTime Data { get; set; }
        public string DescrizionePremio { get; set; }
        public int NPunti { get; set; }
        public bool Consegnato { get; set; }
    }
}
