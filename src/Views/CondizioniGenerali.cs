using TeldeVex.Resources;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    /// <summary>The general conditions that a customer accepts when registering.</summary>
    public class CondizioniGenerali : ContentPage
    {
        public CondizioniGenerali()
        {
            Title = AppResources.CondizioniGenerali;
            Content = new ScrollView { Content = new Label { Margin = 20, Text = AppResources.TestoCondizioniGenerali } };
        }
    }
}
