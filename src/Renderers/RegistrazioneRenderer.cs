// Stand-in for the registration page that a social sign-in opens (a platform renderer on the phone): a plain page.
using System;
using Xamarin.Forms;

namespace TeldeVex.Renderers
{
    public class ValoriSalvatiEventArgs : EventArgs
    {
        public bool Condizioni { get; set; }
        public bool Privacy { get; set; }
    }

    /// <summary>
    /// The registration page opened by a social sign-in: the logo, the conditions and privacy switches and a
    /// button that hands their values to ValoriSalvati.
    /// </summary>
    public class RegistrazioneRenderer : ContentPage
    {
        public event EventHandler<ValoriSalvatiEventArgs> ValoriSalvati;

        public RegistrazioneRenderer(string titoloCondizioni, string testoCondizioni, string titolo, string testoPrivacy, string logo)
        {
            Title = titolo;
            var condizioni = new Switch();
            var privacy = new Switch();
            var salva = new Button { Text = "OK" };
            salva.Clicked += (s, e) => ValoriSalvati?.Invoke(this, new ValoriSalvatiEventArgs { Condizioni = condizioni.IsToggled, Privacy = privacy.IsToggled });
            Content = new StackLayout
            {
                Padding = 20,
                Children =
                {
                    new Image { Source = logo, HeightRequest = 100 },
                    new Label { Text = titoloCondizioni, FontAttributes = FontAttributes.Bold },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { condizioni, new Label { Text = testoCondizioni } } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { privacy, new Label { Text = testoPrivacy } } },
                    salva
                }
            };
        }
    }
}
