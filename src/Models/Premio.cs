using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>
    /// A prize on offer at the barber: the points it needs.
    /// </summary>
    public class Premio
    {
        public Color Colore { get; set; }
        public string Descrizione { get; set; }
        public int NPunti { get; set; }
    }
}
