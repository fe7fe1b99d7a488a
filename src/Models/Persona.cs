using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>
    /// A member of the team shown in About: photo, name and role.
    /// </summary>
    public class Persona
    {
        public ImageSource Image { get; set; }
        public string Nome { get; set; }
        public string Lavoro { get; set; }
    }
}
