using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>
    /// One row of the drawer menu in MainPage: its icon, its caption, the line drawn under it and
    /// the name of the page that the row opens.
    /// </summary>
    public class MenuDrawer
    {
        public ImageSource Icona { get; set; }
        public string Descrizione { get; set; }
        public Color LineaColorata { get; set; }
        public string Pagina { get; set; }
    }
}
