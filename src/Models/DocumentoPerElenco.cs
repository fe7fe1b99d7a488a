using System;

namespace TeldeVex.Models
{
    /// <summary>
    /// One of the customer's documents (orders) in the list, with its total.
    /// </summary>
    public class DocumentoPerElenco
    {
        public int ID { get; set; }
        public DateTime Data { get; set; }
        public decimal TotaleDocumento { get; set; }
    }
}
