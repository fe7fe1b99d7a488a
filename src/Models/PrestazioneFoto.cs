using System;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>
    /// Una foto di una prestazione: l'indirizzo che manda il backend e l'immagine che ne viene.
    /// </summary>
    public class PrestazioneFoto
    {
        public string Url { get; set; }

        public ImageSource PhotoImageSource => string.IsNullOrEmpty(Url) ? null : ImageSource.FromUri(new Uri(Url));
    }
}
