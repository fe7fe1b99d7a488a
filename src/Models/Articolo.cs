namespace TeldeVex.Models
{
    public class Articolo
    {
        public string Nome { get; set; }
        public string CodiceColore { get; set; }
    }
}
