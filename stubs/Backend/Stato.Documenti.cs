// The customers' documents (orders with their rows) and files, in the backend stand-in's state.
namespace Backend
{
    public partial class Stato
    {
        public DatiDocumenti Documenti { get; set; } = new DatiDocumenti();
    }

    public class DatiDocumenti
    {
        public List<Documento> Ordini { get; set; } = new List<Documento>();
        public List<FileCliente> File { get; set; } = new List<FileCliente>();
    }

    public class Documento
    {
        public int ID { get; set; }
        public int ID_Cliente { get; set; }
        public int ID_Barbiere { get; set; }
        public DateTime Data { get; set; }
        public List<RigaDocumento> Righe { get; set; } = new List<RigaDocumento>();

        public decimal Totale => Righe.Sum(r => r.Importo);
    }

    public class RigaDocumento
    {
        public int IdRiga { get; set; }
        public string Articolo { get; set; }
        public string CodiceColore { get; set; }
        public int Quantita { get; set; }
        public decimal PrezzoUnitario { get; set; }
        // Discount in percent on the unit price.
        public decimal Sconto { get; set; }
        // The most the customer may order from the phone.
        public int MaxTelefono { get; set; }

        public decimal Prezzo => Math.Round(PrezzoUnitario * (100 - Sconto) / 100, 2);
        public decimal Importo => Prezzo * Quantita;
    }

    // A file of the customer, named by its path ("Fatture/2026/F-0001.pdf"), and where it can be read.
    public class FileCliente
    {
        public int ID_Cliente { get; set; }
        public int ID_Barbiere { get; set; }
        public string Nome { get; set; }
        public string Url { get; set; }
    }
}
