using TeldeVex.Resources;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    /// <summary>The privacy notice that a customer accepts when registering.</summary>
    public class Privacy : ContentPage
    {
        public Privacy()
        {
            Title = AppResources.InformativaPrivacy;
            Content = new ScrollView { Content = new Label { Margin = 20, Text = AppResources.TestoPrivacy } };
        }
    }
}
