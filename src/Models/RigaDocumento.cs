using Prism.Mvvm;

namespace TeldeVex.Models
{
    /// <summary>
    /// One row of a document: the article, its quantity (up to MaxTelefono from the phone), unit price and amount.
    /// </summary>
    public class RigaDocumento : BindableBase
    {
        private int _quantita;
        private decimal _importo;

        public int TestataId { get; set; }
        public int? IdRiga { get; set; }
        public Articolo Articolo { get; set; }
        public decimal PrezzoUnitario { get; set; }
        public decimal Prezzo { get; set; }
        public int MaxTelefono { get; set; }

        public int Quantita
        {
            get { return _quantita; }
            set { SetProperty(ref _quantita, value); }
        }

        public decimal Importo
        {
            get { return _importo; }
            set { SetProperty(ref _importo, value); }
        }
    }
}
