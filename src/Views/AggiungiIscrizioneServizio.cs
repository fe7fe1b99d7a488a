using TeldeVex.Resources;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    /// <summary>Shown after a registration made away from FirstPage: the registration waits for its verification.</summary>
    public class AggiungiIscrizioneServizio : ContentPage
    {
        public AggiungiIscrizioneServizio()
        {
            Title = AppResources.RegistrazioneClienti;
            Content = new Label { Margin = 20, Text = AppResources.RegistrazioneVerifica };
        }
    }
}
